/*
 * Groups a child's intensive lessons as a sequence of IntensiveLessonDto, together with the link,
 * child and intensive ids and an edit flag.
 */
using LanlaLor.DAL.DataServices.Remote.Dto;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace LanlaLor.DAL.DataServices.Remote.Dto
{
    public class IntensiveLessonModelDto
    {
        public int ChildLinkId { get; set; }

        public string ChildName { get; set; }

        public int IntensiveId { get; set; }

        public bool CanEdit { get; set; }

        public int ChildId { get; set; }

        public IEnumerable<IntensiveLessonDto> Lessons { get; set; }

        /// <summary>
        /// These seven properties are typed object, so any value fits and readers must check the
        /// runtime type before using it.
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
