
/*
 * Holds two strings: a web site and a logo path.
 */
namespace LanlaLor.DAL.DataServices.Remote.Dto
{
    public class SchoolPartnerDto
    {
        public string WebSite { get; set; }
        public string LogoPath { get; set; }
    }
}
