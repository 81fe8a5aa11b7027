/*
 * Describes a skill with full and short titles; SchoolType is typed as object, so it accepts any
 * shape.
 */
namespace LanlaLor.DAL.DataObjects
{
    public class SkillObject
    {
		public int Id { get; set; }
		public string Title { get; set; }
		public string ShortTitle { get; set; }
		public string ForSchoolType { get; set; }
		public object SchoolType { get; set; }
    }
}
