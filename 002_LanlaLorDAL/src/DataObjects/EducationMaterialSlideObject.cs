/*
 * A slide-based material: its slides, educational level, test id, own id, name, an integer Type
 * rather than an enum, and whether the test can be passed.
 */
using System.Collections.Generic;

namespace LanlaLor.DAL.DataObjects
{
    public class EducationMaterialSlideObject
    {
        public List<SlideObject> Slides { get; set; }
        public int EducationalLevel { get; set; }
        public int TestId { get; set; }
        public int Id { get; set; }
        public string Name { get; set; }
        public int Type { get; set; }
        public bool CanPassTest { get; set; }
    }
}
