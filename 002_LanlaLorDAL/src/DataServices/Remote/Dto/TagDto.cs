/*
 * A tag with an id, a name and a SchoolTypeEnum value.
 */
using LanlaLor.DAL.Enums;

namespace LanlaLor.DAL.DataServices.Remote.Dto
{
    public class TagDto
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public SchoolTypeEnum SchoolType { get; set; }
    }
}
