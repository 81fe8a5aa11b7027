/*
 * Identifies the ticket category, meeting date, child and the link between meeting date and child
 * when paying for a meeting ticket.
 */
namespace LanlaLor.DAL.DataServices.Remote.RequestDto.Meeting
{
    public class MeetingTicketPayRequestDto
    {
        public int TicketСategoryId { get; set; }

        public int MeetingDateId { get; set; }

        public int ChildId { get; set; }

        public int MeetingDateToChildId { get; set; }
    }
}
