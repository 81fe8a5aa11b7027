/*
 * Intensive summary for a child link: price and last subscription price as MoneyObject, payment
 * availability and paid state, last paid period, completed task count, school phone and child id.
 */
namespace LanlaLor.DAL.DataObjects
{
    public class IntensiveObject
    {
        public int ChildLinkId { get; set; }

        public long IntensiveId { get; set; }

        public MoneyObject Price { get; set; }

        public bool PaymentsEnabled { get; set; }
        
        public LastPayedPeriodObject LastPayedPeriod { get; set; }

        public bool IsPayed { get; set; }

        public int TaskCompleteCount { get; set; }
        
        public string SchoolPhone { get; set; }

        public int ChildId { get; set; }
        
        public MoneyObject LastSubscriptionPrice { get; set; }
    }
}
