/*
 * A list of store orders with a current state value and a flag for showing school names.
 */
using System.Collections.Generic;

namespace LanlaLor.DAL.DataServices.Remote.Dto.Store
{
    public class StoreOrdersDto
    {
        public int CurrentState { get; set; }
        public IEnumerable<StoreOrderDto> Orders { get; set; }
        public bool ShowSchoolName { get; set; }
    }
}
