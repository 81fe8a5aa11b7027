/*
 * Names a store school by its franchisee identifier.
 */
namespace LanlaLor.DAL.DataObjects.Store
{
    public class StoreSchoolObject
    {
		public int FranchiseeId { get; set; }
		public string Name { get; set; }
    }
}
