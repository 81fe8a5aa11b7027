/*
 * A partner's web site and logo path, both plain strings.
 */
namespace LanlaLor.DAL.DataObjects
{
    public class SchoolPartnerObject
    {
        public string WebSite { get; set; }

        public string LogoPath { get; set; }
    }
}
