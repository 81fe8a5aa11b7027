/*
 * A manager phone entry keyed by a string Id, with ScholId, school name and school type id.
 */
namespace LanlaLor.DAL.DataObjects
{
    public class ManagerPhonesObject
    {
        public string Id { get; set; }
        
        public int ScholId { get; set; }
        
        public string SchoolName { get; set; }
        
        public string ManagerPhone { get; set; }
        
        public int SchoolTypeId { get; set; }
    }
}
