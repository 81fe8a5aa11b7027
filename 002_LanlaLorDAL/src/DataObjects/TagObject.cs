/*
 * A named tag tied to one school type enum value.
 */
using LanlaLor.DAL.Enums;

namespace LanlaLor.DAL.DataObjects
{
    public class TagObject
    {
		public int Id { get; set; }
		public string Name { get; set; }
		public SchoolTypeEnum SchoolType { get; set; }
    }
}
