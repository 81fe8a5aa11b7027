/*
 * A donation option for one child in one group, with the amount given both as a long Sum and as a
 * MoneyDto.
 */
namespace LanlaLor.DAL.DataServices.Remote.Dto.Donate
{
    public class AvailableDonationDto
    {
        public int GroupId { get; set; }
        
        public string GroupName { get; set; }
        
        public int ChildId { get; set; }

        public string ChildName { get; set; }
        
        public long Sum { get; set; }
        
        public MoneyDto Amount { get; set; }
    }
}
