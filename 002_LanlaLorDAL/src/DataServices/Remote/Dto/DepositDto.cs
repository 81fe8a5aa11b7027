/*
 * A money sum tied to a franchise identifier and a school name string.
 */
namespace LanlaLor.DAL.DataServices.Remote.Dto
{
    public class DepositDto
    {
        public string SchoolsName { get; set; }

        public long FranchiseId { get; set; }

        public MoneyDto Sum { get; set; }
    }
}
