/*
 * Describes one insurance record for a child: its start and end dates, an active flag, an optional
 * linked order and a link string.
 */
using System;

namespace LanlaLor.DAL.DataObjects.Insurance
{
    public class InsuranceObject
    {
		public int Id { get; set; }
		public DateTime StartDate { get; set; }
		public DateTime EndDate { get; set; }
		public bool IsActive { get; set; }
		public string ChildName { get; set; }
		public int ChildId { get; set; }
		/// <summary>
		/// Nullable, so a record can exist with no order attached.
		/// </summary>
		public int? OrderId { get; set; }
		public string InsuranceLink { get; set; }
    }
}
