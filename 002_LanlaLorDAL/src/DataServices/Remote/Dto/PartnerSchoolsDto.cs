/*
 * Pairs a UserId with a sequence of SchoolTypeDto entries.
 */
using System.Collections.Generic;

namespace LanlaLor.DAL.DataServices.Remote.Dto
{
    public class PartnerSchoolsDto
    {
        public IEnumerable<SchoolTypeDto> SchoolTypes { get; set; }

        public int UserId { get; set; }
    }
}
