/*
 * Describes one subscription entry with its price, description flag, payment state and child
 * count. ClientIntensivesDto carries a sequence of these.
 */
namespace LanlaLor.DAL.DataServices.Remote.Dto
{
    public class ActiveSubscriptionsDto
    {
        public int PriceId { get; set; }
        public MoneyDto Price { get; set; } 
        public string Description { get; set; }
        public string Name { get; set; }
        public int ChildLinkId { get; set; }
        public int ChildCount { get; set; }
        public bool HaveDescriptionForClient { get; set; }
        public bool IsPaid { get; set; }
        public int IntensiveId { get; set; }
    }
}
