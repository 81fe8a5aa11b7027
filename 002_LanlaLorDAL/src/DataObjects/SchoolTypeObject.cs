/*
 * Describes one school type by identifier, name, AdDescription text, site address and logo value.
 */
namespace LanlaLor.DAL.DataObjects
{
    public class SchoolTypeObject
    {
		public int Id { get; set; }
		public string Name { get; set; }
		public string AdDescription { get; set; }
		public string SiteAddress { get; set; }
		public string Logo { get; set; }
    }
}
