/*
 * Holds a single InsuranceSum as a double.
 */
namespace LanlaLor.DAL.DataServices.Remote.Dto.Insurance
{
    public class InsuranceSumCalcDto
    {
        public double InsuranceSum { get; set; }
    }
}
