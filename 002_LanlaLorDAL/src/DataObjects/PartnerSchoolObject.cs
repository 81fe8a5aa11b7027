/*
 * A partner school type for a user: its schools plus the type's name, site address, ad description
 * and logo, all as strings.
 */
using System.Collections.Generic;

namespace LanlaLor.DAL.DataObjects
{
    public class PartnerSchoolObject
    {

        public int UserId { get; set; }

        public List<SchoolObject> Schools { get; set; }

        public string SchoolTypeName { get; set; }

        public string SchoolTypeSiteAddress { get; set; }

        public string SchoolTypeAdDescription { get; set; }

        public string SchoolTypeLogo { get; set; }
    }
}
