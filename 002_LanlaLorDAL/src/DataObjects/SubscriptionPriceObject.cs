/*
 * One purchasable subscription option: its type, lesson and day counts, name and price as a
 * MoneyObject.
 */
using LanlaLor.DAL.Enums;

namespace LanlaLor.DAL.DataObjects
{
    public class SubscriptionPriceObject
    {
		public int Id { get; set; }
		public SubscriptionType SubscriptionType { get; set; }
		public int Lessons { get; set; }
		public int Days { get; set; }
		public string Name { get; set; }
		public MoneyObject Price { get; set; }
    }
}
