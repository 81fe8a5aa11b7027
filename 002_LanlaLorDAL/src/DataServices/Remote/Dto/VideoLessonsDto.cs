/*
 * Wraps a sequence of ClientIntensivesDto entries.
 */
using System.Collections.Generic;

namespace LanlaLor.DAL.DataServices.Remote.Dto
{
    public class VideoLessonsDto
    {
        public IEnumerable<ClientIntensivesDto> ClientIntensives { get; set; }
    }
}
