/*
 * Holds the bounds of a paid period; any of its dates may be absent and stay null.
 */
using System;

namespace LanlaLor.DAL.DataServices.Remote.Dto
{
    public class LastPayedPeriodDto
    {
        public DateTime? From { get; set; }
        public DateTime? To { get; set; }
        public DateTime? IncludeTo { get; set; }
    }
}
