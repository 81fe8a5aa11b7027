/*
 * Describes one super skill: id, description, conditions text, skill name, an Active flag and an
 * icon path; VideoLessonDetailDto lists these.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace LanlaLor.DAL.DataServices.Remote.Dto
{
    public class SuperSkillDto
    {
        public int Id { get; set; }
        public string Description { get; set; }
        public string Сonditions { get; set; }
        public string Skill { get; set; }
        public bool Active { get; set; }
        public string IconPath { get; set; }
    }
}
