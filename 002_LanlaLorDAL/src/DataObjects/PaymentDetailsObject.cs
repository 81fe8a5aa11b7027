/*
 * Payment request details: shop URL, account id, sum, order number, signature, payment string, a
 * CommissionToClient flag and CommissionPercent. Sum is decimal here, unlike the float Sum in
 * MoneyObject.
 */
namespace LanlaLor.DAL.DataObjects
{
    public class PaymentDetailsObject
    {
        public string ShopUrl { get; set; }

        public int MonetaAccountId { get; set; }
        public decimal Sum { get; set; }
        public string OrderNumber { get; set; }
        public string Signature { get; set; }
        public string Payment { get; set; }
        public bool CommissionToClient { get; set; }
        public double CommissionPercent { get; set; }
    }
}
