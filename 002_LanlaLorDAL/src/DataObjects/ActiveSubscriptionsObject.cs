/*
 * Describes one subscription entry: a price id with its MoneyObject price, name and description,
 * child link id and child count, a paid flag and an intensive id.
 */
namespace LanlaLor.DAL.DataObjects
{
    public class ActiveSubscriptionsObject
    {
        public int PriceId { get; set; }

        public MoneyObject Price { get; set; }

        public string Description { get; set; }

        public string Name { get; set; }

        public int ChildLinkId { get; set; }

        public int ChildCount { get; set; }

        public bool HaveDescriptionForClient { get; set; }
        
        public bool IsPaid { get; set; }
        
        public int IntensiveId { get; set; }
    }
}
