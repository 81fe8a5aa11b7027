/*
 * A ticket category with name, text, a hide flag, and its price and club-card price each given
 * both as a float and as a MoneyDto.
 */
namespace LanlaLor.DAL.DataServices.Remote.Dto.Meeting
{
    public class TicketСategoryDto
    {
        public int Id { get; set; }

        public string Name { get; set; }
        
        public float Price { get; set; }

        public MoneyDto PriceMoney { get; set; }

        public float PriceWithClubCard { get; set; }

        public MoneyDto PriceMoneyWithClubCard { get; set; }

        public bool HideFromClientCabinet { get; set; }

        public string Text { get; set; }
    }
}
