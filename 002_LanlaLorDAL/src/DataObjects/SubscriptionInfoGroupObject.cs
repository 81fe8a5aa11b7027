/*
 * One group under a subscription offer, listing its available prices.
 */
using System.Collections.Generic;

namespace LanlaLor.DAL.DataObjects
{
    public class SubscriptionInfoGroupObject
    {
		public int Id { get; set; }
		public string Name { get; set; }
		public List<SubscriptionPriceObject> SubscriptionPrices { get; set; }
    }
}
