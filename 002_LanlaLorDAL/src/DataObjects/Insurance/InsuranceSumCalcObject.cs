/*
 * Carries a single calculated insurance sum as a double.
 */
namespace LanlaLor.DAL.DataObjects.Insurance
{
    public class InsuranceSumCalcObject
    {
		public double InsuranceSum { get; set; }
    }
}
