/*
 * A school's contact and legal record: address and optional coordinates, manager contacts, contact
 * phone, social network URLs, documents, Inn and Ogrn strings, fact and post addresses and legal
 * entity name.
 */
using System.Collections.Generic;

namespace LanlaLor.DAL.DataObjects
{
    public class SchoolObject
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Address { get; set; }
        /// <summary>
        /// Lat and Lon are nullable, so a school may have no coordinates, or only one of them set.
        /// </summary>
        public double? Lat { get; set; }
        public double? Lon { get; set; }
        public string ManagerName { get; set; }
        public string ManagerPhone { get; set; }
        public string ManagerEmail { get; set; }
        public string ContactPhone { get; set; }
        public string UrlToVk { get; set; }
        public string UrlToOk { get; set; }
        public string UrlToFb { get; set; }
        public string UrlToInstagram { get; set; }
        /// <summary>
        /// Docs has no initializer and starts as null.
        /// </summary>
        public List<DocObject> Docs { get; set; }
        public string Inn { get; set; }
        public string Ogrn { get; set; }
        public string FactAddress { get; set; }
        public string PostAddress { get; set; }
        public string LegalEntity { get; set; }
    }
}
