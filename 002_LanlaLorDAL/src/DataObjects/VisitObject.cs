/*
 * One recorded visit: when it happened and which group and school it belonged to.
 */
using System;

namespace LanlaLor.DAL.DataObjects
{
    public class VisitObject
    {
		public DateTime DateTime { get; set; }
		public int GroupId { get; set; }
		public string GroupName { get; set; }
		public int SchoolId { get; set; }
		public string SchoolName { get; set; }
    }
}
