/*
 * Wraps a sequence of AvailableDonationDto entries.
 */
using System.Collections.Generic;

namespace LanlaLor.DAL.DataServices.Remote.Dto.Donate
{
    public class DonateDto
    {
        public IEnumerable<AvailableDonationDto> AvailableDonations { get; set; }
    }
}
