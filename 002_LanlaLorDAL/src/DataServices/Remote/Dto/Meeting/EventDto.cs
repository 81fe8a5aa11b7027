/*
 * One meeting date as listed for a client: names, description, start time, hall text, visit,
 * sign-up and payment flags, URLs for paying and signing up, and the school.
 */
using System;

namespace LanlaLor.DAL.DataServices.Remote.Dto.Meeting
{
    public class EventDto
    {
        public int MeetingDateId { get; set; }

        public string Description { get; set; }

        public string MeetingName { get; set; }

        public DateTime StartDateTime { get; set; }

        public string SportHallString { get; set; }

        public bool Visited { get; set; }

        public bool IsSignedUp { get; set; }

        public bool CanSignUp { get; set; }

        /// <summary>
        /// PayUrl and SignUpUrl are plain strings with no format check here.
        /// </summary>
        public string PayUrl { get; set; }

        public string SignUpUrl { get; set; }

        public bool IsPaid { get; set; }

        public bool CanBuy { get; set; }

        public int SchoolId { get; set; }

        public string SchoolName { get; set; }
    }
}
