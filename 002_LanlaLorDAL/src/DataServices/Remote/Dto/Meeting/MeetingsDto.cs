/*
 * A page of EventDto meetings together with its PaginationDto.
 */
using System.Collections.Generic;

namespace LanlaLor.DAL.DataServices.Remote.Dto.Meeting
{
    public class MeetingsDto
    {
        public IEnumerable<EventDto> Meetings { get; set; }

        public PaginationDto Pagination { get; set; }
    }
}
