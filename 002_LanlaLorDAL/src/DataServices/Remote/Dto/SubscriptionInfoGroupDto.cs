/*
 * Holds a named group with its prices as a mutable List<SubscriptionPriceDto>.
 */
using System.Collections.Generic;

namespace LanlaLor.DAL.DataServices.Remote.Dto
{
    public class SubscriptionInfoGroupDto
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public List<SubscriptionPriceDto> SubscriptionPrices { get; set; }
    }
}
