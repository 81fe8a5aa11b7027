/*
 * Carries the fields of one payment request: shop url, account id, a decimal Sum, order number,
 * signature, payment text and commission settings.
 */
using System.ComponentModel.DataAnnotations;

namespace LanlaLor.DAL.DataServices.Remote.Dto
{
    public class PaymentDetailsDto
    {
        public string ShopUrl { get; set; }
        public int MonetaAccountId { get; set; }
        public decimal Sum { get; set; }

        public string OrderNumber { get; set; }
        public string Signature { get; set; }
        public string Payment { get; set; }
        public bool CommissionToClient { get; set; }
        /// <summary>
        /// CommissionPercent is a double while Sum is a decimal, so combining them needs an
        /// explicit conversion.
        /// </summary>
        public double CommissionPercent { get; set; }
    }
}
