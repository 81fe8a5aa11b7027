/*
 * A user id with a list of SchoolTypeObject entries.
 */
using System.Collections.Generic;

namespace LanlaLor.DAL.DataObjects
{
    public class PartnerSchoolsObject
    {
        public List<SchoolTypeObject> SchoolTypes { get; set; }

        public int UserId { get; set; }
    }
}
