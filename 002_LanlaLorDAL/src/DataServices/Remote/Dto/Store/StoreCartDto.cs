/*
 * Holds a store cart: its InventoryId, a MoneyDto total, the StoreOrderDto sequence, and two flags
 * for online ordering and colour warnings.
 */
using System.Collections.Generic;

namespace LanlaLor.DAL.DataServices.Remote.Dto.Store
{
    public class StoreCartDto
    {
        public int InventoryId { get; set; }
        public MoneyDto TotalOrdersCost { get; set; }
        public IEnumerable<StoreOrderDto> Orders { get; set; }
        public bool CanBeOrderedOnline { get; set; }
        public bool DisplayItemsColorWarning { get; set; }
    }
}
