/*
 * Pairs an intensive id with its list of ActiveSubscriptionsObject entries.
 */
using System.Collections.Generic;

namespace LanlaLor.DAL.DataObjects
{
    public class ClientIntensivesObject
    {
        public List<ActiveSubscriptionsObject> ActiveSubscriptions { get; set; }
        public int IntensiveId { get; set; }
    }
}
