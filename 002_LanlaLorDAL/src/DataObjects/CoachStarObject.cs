/*
 * One star rating left by a client: number of stars, review text, a message to the coach, its
 * creation time and the lesson time.
 */
using System;

namespace LanlaLor.DAL.DataObjects
{
    public class CoachStarObject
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
