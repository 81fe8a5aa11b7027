/*
 * Holds a group's long Id, its Name and its SchoolId.
 */
namespace LanlaLor.DAL.DataServices.Remote.Dto
{
    public class GroupDto
    {
        public long Id { get; set; }
        public string Name { get; set; }
        public long SchoolId { get; set; }
    }
}
