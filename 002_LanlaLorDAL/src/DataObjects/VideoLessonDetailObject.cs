/*
 * Gathers what a video lesson page needs: the intensive, the lesson model, whether the
 * subscription is active, the intensive's price and related super skills.
 */
using System.Collections.Generic;

namespace LanlaLor.DAL.DataObjects
{
    public class VideoLessonDetailObject
    {
		public IntensiveObject IntensiveModel { get; set; }
		public IntensiveLessonModelObject LessonModel { get; set; }
		public bool IsSubscriptionActive { get; set; }
		public IntensivePriceObject IntensivePrice { get; set; }
		public List<SuperSkillObject> SuperSkills { get; set; }
    }
}
