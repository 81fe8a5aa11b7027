/*
 * Describes one school type by id, name, ad text, site address and logo; PartnerSchoolsDto lists
 * these.
 */
namespace LanlaLor.DAL.DataServices.Remote.Dto
{
    public class SchoolTypeDto
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string AdDescription { get; set; }
        public string SiteAddress { get; set; }
        public string Logo { get; set; }
    }
}
