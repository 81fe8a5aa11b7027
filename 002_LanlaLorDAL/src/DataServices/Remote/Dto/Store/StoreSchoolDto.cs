/*
 * Pairs a franchisee id with a Name.
 */
namespace LanlaLor.DAL.DataServices.Remote.Dto.Store
{
    public class StoreSchoolDto
    {
        public int FranchiseeId { get; set; }
        public string Name { get; set; }
    }
}
