/*
 * Player data for a selection request, with measurements, dates and tournaments kept as free
 * strings.
 */
using System.Collections.Generic;

namespace LanlaLor.DAL.DataServices.Remote.RequestDto.Selection
{
    public class PlayerRequestDto
    {
        public string Name { get; set; }
        public string BirthDate { get; set; }
        public string Height { get; set; }
        public string SchoolName { get; set; }
        public string FootballPosition { get; set; }
        public string Weight { get; set; }

        /// <summary>
        /// Holds arbitrary string keys with string values, so new test entries need no new
        /// property.
        /// </summary>
        public Dictionary<string, string> Testing { get; set; }

        public string Tournaments { get; set; }

        public string Phone { get; set; }
        public string Email { get; set; }
        public string CityName { get; set; }
    }
}
