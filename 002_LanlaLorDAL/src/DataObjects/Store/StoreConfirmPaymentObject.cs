/*
 * Carries what a store payment confirmation needs: the payment identifier, the amount as a double
 * and as a MoneyObject, a payment API token, shop URL, payment method code, franchisee, school
 * name and the orders covered.
 */
using System.Collections.Generic;

namespace LanlaLor.DAL.DataObjects.Store
{
    public class StoreConfirmPaymentObject
    {
		public string SberbankApiToken { get; set; }
		public int PaymentId { get; set; }
		public double Sum { get; set; }
		public MoneyObject Amount { get; set; }
		public string ShopUrl { get; set; }
		public int PaymentMethod { get; set; }
		public int FranchiseeId { get; set; }
		public string SchoolName { get; set; }
		public List<StoreOrderObject> Orders { get; set; }
    }
}
