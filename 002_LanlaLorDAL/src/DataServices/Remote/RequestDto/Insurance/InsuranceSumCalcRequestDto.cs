/*
 * Inputs for computing an insurance sum: a date range as strings plus period, sum and type as
 * integers.
 */
namespace LanlaLor.DAL.DataServices.Remote.RequestDto.Insurance
{
    public class InsuranceSumCalcRequestDto
    {
        public string StartDate { get; set; }

        public string EndDate { get; set; }

        public int InsurancePeriod { get; set; }

        public int Sum { get; set; }

        public int Type { get; set; }
    }
}
