/*
 * Lists a child's VisitDto entries for one subscription, with the child's name and id.
 */
using System.Collections.Generic;

namespace LanlaLor.DAL.DataServices.Remote.Dto
{
    public class SubscriptionVisitDto
    {
        public int SubscriptionId { get; set; }

        public string ChildName { get; set; }

        public int ChildId { get; set; }

        public IEnumerable<VisitDto> Visits { get; set; }
    }
}
