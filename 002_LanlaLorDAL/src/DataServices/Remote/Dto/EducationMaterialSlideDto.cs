/*
 * Carries a slide material: its slides, educational level, test id, name, type and whether the
 * test can be taken.
 */
using System.Collections.Generic;

namespace LanlaLor.DAL.DataServices.Remote.Dto
{
    public class EducationMaterialSlideDto
    {
        public IEnumerable<SlideDto> Slides { get; set; }
        public int EducationalLevel { get; set; }
        public int TestId { get; set; }
        public int Id { get; set; }
        public string Name { get; set; }
        public int Type { get; set; }
        public bool CanPassTest { get; set; }
    }
}
