/*
 * Describes a super skill with its conditions, related skill name, active flag and icon path.
 */
namespace LanlaLor.DAL.DataObjects
{
    public class SuperSkillObject
    {
		public int Id { get; set; }
		public string Description { get; set; }
		public string Сonditions { get; set; }
		public string Skill { get; set; }
		public bool Active { get; set; }
		public string IconPath { get; set; }
    }
}
