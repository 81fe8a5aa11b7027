/*
 * Groups active subscription entries under one intensive identifier, which each entry also
 * carries.
 */
using System.Collections.Generic;

namespace LanlaLor.DAL.DataServices.Remote.Dto
{
    public class ClientIntensivesDto
    {
        public IEnumerable<ActiveSubscriptionsDto> ActiveSubscriptions { get; set; }
        public int IntensiveId { get; set; }
    }
}
