/*
 * Records one visit: a non-nullable DateTime with the group and school ids and names.
 */
using System;

namespace LanlaLor.DAL.DataServices.Remote.Dto
{
    public class VisitDto
    {
        public DateTime DateTime { get; set; }

        public int GroupId { get; set; }

        public string GroupName { get; set; }

        public int SchoolId { get; set; }

        public string SchoolName { get; set; }
    }
}
