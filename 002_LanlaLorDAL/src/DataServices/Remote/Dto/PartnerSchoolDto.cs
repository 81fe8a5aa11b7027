/*
 * Holds a user's partner schools as a SchoolDto sequence, plus the school type's name, site
 * address, ad description and logo as flat strings.
 */
using System.Collections.Generic;

namespace LanlaLor.DAL.DataServices.Remote.Dto
{
    public class PartnerSchoolDto
    {
        public int UserId { get; set; }

        public IEnumerable<SchoolDto> Schools { get; set; }

        public string SchoolTypeName { get; set; }

        public string SchoolTypeSiteAddress { get; set; }

        public string SchoolTypeAdDescription { get; set; }

        public string SchoolTypeLogo { get; set; }
    }
}
