/*
 * A subscription offer with the groups it covers, each carrying its own prices.
 */
using System.Collections.Generic;

namespace LanlaLor.DAL.DataObjects
{
    public class SubscriptionInfoObject
    {
		public int Id { get; set; }
		public string Name { get; set; }
		public List<SubscriptionInfoGroupObject> Groups { get; set; }
    }
}
