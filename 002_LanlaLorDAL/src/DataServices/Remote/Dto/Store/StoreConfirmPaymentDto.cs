/*
 * Holds payment confirmation data: a token string, PaymentId, the amount both as a double Sum and
 * as a MoneyDto, a shop url, an int PaymentMethod, franchisee and school, and the StoreOrderDto
 * sequence.
 */
using System.Collections.Generic;

namespace LanlaLor.DAL.DataServices.Remote.Dto.Store
{
    public class StoreConfirmPaymentDto
    {
        public string SberbankApiToken { get; set; }
        public int PaymentId { get; set; }
        public double Sum { get; set; }
        public MoneyDto Amount { get; set; }
        public string ShopUrl { get; set; }
        public int PaymentMethod { get; set; }
        public int FranchiseeId { get; set; }
        public string SchoolName { get; set; }
        public IEnumerable<StoreOrderDto> Orders { get; set; }
    }
}
