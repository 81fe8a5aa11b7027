/*
 * Insurance request for one child over a start date and an end date, both passed as strings.
 */
namespace LanlaLor.DAL.DataServices.Remote.RequestDto.Insurance
{
    public class CustomInsuranceRequestDto
    {
        public int ChildId { get; set; }

        public string StartDate { get; set; }

        public string EndDate { get; set; }
    }
}
