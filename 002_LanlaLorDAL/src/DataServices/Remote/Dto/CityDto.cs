/*
 * A city with its identifier, its name and the list of its schools.
 */
using System.Collections.Generic;

namespace LanlaLor.DAL.DataServices.Remote.Dto
{
    public class CityDto
    {
        public long Id { get; set; }

        public string Name { get; set; }

        public List<SchoolDto> Schools { get; set; }
    }
}
