/*
 * Holds one intensive's link, child and payment state: a price and a last subscription price as
 * MoneyDto, a LastPayedPeriodDto, payment flags, a task count and a school phone.
 */
using LanlaLor.DAL.DataServices.Remote.Dto;
using LanlaLor.DAL.Enums;
using System.ComponentModel.DataAnnotations;

namespace LanlaLor.DAL.DataServices.Remote.Dto
{
    public class IntensiveDto
    {
        public int ChildLinkId { get; set; }

        /// <summary>
        /// IntensiveId is a long here but an int in IntensiveLessonModelDto, so copying it across
        /// needs an explicit cast.
        /// </summary>
        public long IntensiveId { get; set; }

        public MoneyDto Price { get; set; }

        public bool PaymentsEnabled { get; set; }

        public LastPayedPeriodDto LastPayedPeriod { get; set; }

        public bool IsPayed { get; set; }

        public int TaskCompleteCount { get; set; }

        public string SchoolPhone { get; set; }

        public int ChildId { get; set; }

        public MoneyDto LastSubscriptionPrice { get; set; }
    }
}
