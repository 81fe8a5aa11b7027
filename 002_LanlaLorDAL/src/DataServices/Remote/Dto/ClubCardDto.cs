/*
 * A club card number with an optional start and end of validity and a school name.
 */
using System;

namespace LanlaLor.DAL.DataServices.Remote.Dto
{
    public class ClubCardDto
    {
        public long Number { get; set; }

        public DateTime? StartDateTime { get; set; }

        public DateTime? EndDateTime { get; set; }

        public string SchoolName { get; set; }
    }
}
