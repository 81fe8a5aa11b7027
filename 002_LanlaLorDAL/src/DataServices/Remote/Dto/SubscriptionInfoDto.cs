/*
 * Holds a named subscription entry with its groups as a mutable List<SubscriptionInfoGroupDto>.
 */
using System.Collections.Generic;

namespace LanlaLor.DAL.DataServices.Remote.Dto
{
    public class SubscriptionInfoDto
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public List<SubscriptionInfoGroupDto> Groups { get; set; }
    }
}
