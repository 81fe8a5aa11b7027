/*
 * Holds two strings: a shop url and a payment url.
 */
using System.ComponentModel.DataAnnotations;

namespace LanlaLor.DAL.DataServices.Remote.Dto
{
    public class PaymentDto
    {
        public string ShopUrl { get; set; }

        public string PaymentUrl { get; set; }
    }
}
