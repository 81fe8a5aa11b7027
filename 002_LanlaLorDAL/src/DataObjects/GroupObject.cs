/*
 * A group with its Id, Name and the SchoolId it refers to, all as plain values.
 */
namespace LanlaLor.DAL.DataObjects
{
    public class GroupObject
    {
        public long Id { get; set; }
        public string Name { get; set; }
        public long SchoolId { get; set; }
    }
}
