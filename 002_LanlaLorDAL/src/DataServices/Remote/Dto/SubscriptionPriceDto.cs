/*
 * Describes one price option: a SubscriptionType, lesson and day counts as plain ints, a Name and
 * a MoneyDto Price.
 */
using LanlaLor.DAL.Enums;

namespace LanlaLor.DAL.DataServices.Remote.Dto
{
    public class SubscriptionPriceDto
    {
        public int Id { get; set; }

        public SubscriptionType SubscriptionType { get; set; }

        public int Lessons { get; set; }

        public int Days { get; set; }

        public string Name { get; set; }

        public MoneyDto Price { get; set; }
    }
}
