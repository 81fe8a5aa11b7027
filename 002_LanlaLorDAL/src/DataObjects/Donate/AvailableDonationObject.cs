/*
 * Carries one group-and-child target a donation can go to, with both a raw long Sum and a
 * MoneyObject Amount.
 */
namespace LanlaLor.DAL.DataObjects.Donate
{
    public class AvailableDonationObject
    {
		public int GroupId { get; set; }
		public string GroupName { get; set; }
		public int ChildId { get; set; }
		public string ChildName { get; set; }
		public long Sum { get; set; }
		public MoneyObject Amount { get; set; }
    }
}
