/*
 * One star rating from a client for a coach, with review text, a message to the coach, and
 * creation and lesson timestamps.
 */
using System;

namespace LanlaLor.DAL.DataServices.Remote.Dto
{
    public class CoachStarDto
    {
        public long Id { get; set; }

        public long ClientId { get; set; }

        public string ClientName { get; set; }

        public int NumberOfStars { get; set; }

        public string Review { get; set; }

        public DateTime CreateDateTime { get; set; }

        public DateTime LessonDateTime { get; set; }

        public string MessageToCoach { get; set; }
    }
}
