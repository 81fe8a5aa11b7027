/*
 * A meeting for one child with title, description, date, hall, school, a MoneyDto price, sign-up
 * and paid flags, and ticket categories.
 */
using System;
using System.Collections.Generic;

namespace LanlaLor.DAL.DataServices.Remote.Dto.Meeting
{
    public class MeetingDto
    {
        public int Id { get; set; }

        public string Title { get; set; }

        public string Description { get; set; }

        public DateTime MeetingDate { get; set; }

        public string HallName { get; set; }

        public string HallAddress { get; set; }

        public string SchoolName { get; set; }

        public MoneyDto Price { get; set; }

        public int ChildId { get; set; }

        public string ChildName { get; set; }

        public bool SignedUp { get; set; }

        public bool Paid { get; set; }

        /// <summary>
        /// TicketСategory and TicketСategories are two separate sequences of the same type; nothing
        /// here relates one to the other.
        /// </summary>
        public IEnumerable<TicketСategoryDto> TicketСategory { get; set; }
        
        /// <summary>
        /// Ids for the meeting date to child link, the meeting date itself and a ticket category.
        /// </summary>
        public int MeetingDateToChildId { get; set; }
        
        public int MeetingDateId { get; set; }
        
        public int TicketСategoryId { get; set; }
        
        public IEnumerable<TicketСategoryDto> TicketСategories { get; set; }
    }
}
