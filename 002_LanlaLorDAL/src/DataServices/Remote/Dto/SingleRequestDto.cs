/*
 * Holds one request's fields: city and school ids, names, phone, a plain int Type, a string
 * SchoolType and a password.
 */
using LanlaLor.DAL.Enums;

namespace LanlaLor.DAL.DataServices.Remote.Dto
{
    public class SingleRequestDto
    {
        public int CityId { get; set; }
        public int SchoolId { get; set; }
        public string Name { get; set; }
        public string ChildName { get; set; }
        public string Phone { get; set; }
        public int Type { get; set; }
        public string SchoolType { get; set; }
        public string Password { get; set; }
    }
}
