/*
 * Lists the visits recorded under one subscription for a single child.
 */
using System.Collections.Generic;

namespace LanlaLor.DAL.DataObjects
{
    public class SubscriptionVisitObject
    {
		public int SubscriptionId { get; set; }
		public string ChildName { get; set; }
		public int ChildId { get; set; }
		public List<VisitObject> Visits { get; set; }
    }
}
