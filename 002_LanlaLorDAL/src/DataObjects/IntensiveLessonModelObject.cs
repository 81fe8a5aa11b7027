/*
 * Groups the lessons of an intensive for one child, with link, intensive and child ids, the
 * child's name and an edit permission.
 */
using System.Collections.Generic;

namespace LanlaLor.DAL.DataObjects
{
    public class IntensiveLessonModelObject
    {
        public int ChildLinkId { get; set; }

        public string ChildName { get; set; }

        public int IntensiveId { get; set; }
        
        public bool CanEdit { get; set; }
        
        public int ChildId { get; set; }

        public List<IntensiveLessonObject> Lessons { get; set; }
        
        /// <summary>
        /// These seven properties are typed object, so whatever is assigned is kept untyped and
        /// callers must cast or check the runtime type before use.
        /// </summary>
        public object SubscriptionName { get; set; }
        
        public object SubscriptionPrice { get; set; }
        
        public object IntensivePriceExpired { get; set; }
        
        public object IntensivePriceActive { get; set; }
        
        public object Coaches { get; set; }
        
        public object CoachIds { get; set; }
        
        public object CoachNames { get; set; }
    }
}
