/*
 * Carries two strings: a shop URL and a payment URL.
 */
namespace LanlaLor.DAL.DataObjects
{
    public class PaymentObject
    {
        public string ShopUrl { get; set; }

        public string PaymentUrl { get; set; }
    }
}
