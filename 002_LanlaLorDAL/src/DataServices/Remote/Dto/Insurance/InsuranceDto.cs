/*
 * One insurance record for a child: start and end dates, an active flag, an optional order id and
 * a link. IsActive is stored, not computed from the dates.
 */
using System;

namespace LanlaLor.DAL.DataServices.Remote.Dto.Insurance
{
    public class InsuranceDto
    {
        public int Id { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public bool IsActive { get; set; }
        public string ChildName { get; set; }
        public int ChildId { get; set; }
        public int? OrderId { get; set; }
        public string InsuranceLink { get; set; }
    }
}
