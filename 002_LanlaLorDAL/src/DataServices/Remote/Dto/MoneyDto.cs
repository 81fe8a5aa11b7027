/*
 * Holds an amount as a single-precision float Sum with its Currency.
 */
using LanlaLor.DAL.Enums;
using System.ComponentModel.DataAnnotations;

namespace LanlaLor.DAL.DataServices.Remote.Dto
{
    public class MoneyDto
    {
        public float Sum { get; set; }
        public Currency Currency { get; set; }
    }
}
