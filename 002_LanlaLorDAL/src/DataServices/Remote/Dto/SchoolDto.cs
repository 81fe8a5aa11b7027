/*
 * Holds one school's details: name and addresses, optional coordinates, manager and contact data,
 * social links, a DocDto sequence and legal registration strings.
 */
using System.Collections.Generic;

namespace LanlaLor.DAL.DataServices.Remote.Dto
{
    public class SchoolDto
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public string Address { get; set; }

        /// <summary>
        /// Lat and Lon are nullable doubles, each on its own, so code must check that both have
        /// values before using them as a point.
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

        public IEnumerable<DocDto> Docs { get; set; }
        public string Inn { get; set; }
        public string Ogrn { get; set; }
        public string FactAddress { get; set; }
        public string PostAddress { get; set; }
        public string LegalEntity { get; set; }
    }
}
