/*
 * Pairs a school with a manager phone; Id is a string while ScholId and SchoolTypeId are ints.
 */
namespace LanlaLor.DAL.DataServices.Remote.Dto
{
    public class ManagerPhonesDto
    {
        public string Id { get; set; }

        public int ScholId { get; set; }

        public string SchoolName { get; set; }

        public string ManagerPhone { get; set; }

        public int SchoolTypeId { get; set; }
    }
}
