/*
 * Wraps the list of donation targets, each one an AvailableDonationObject.
 */
using System.Collections.Generic;

namespace LanlaLor.DAL.DataObjects.Donate
{
    public class DonateObject
    {
		public List<AvailableDonationObject> AvailableDonations { get; set; }
    }
}
