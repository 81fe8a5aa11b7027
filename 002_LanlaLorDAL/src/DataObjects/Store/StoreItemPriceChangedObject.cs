/*
 * Groups five MoneyObject totals tied to an item price change, covering order, inventory and
 * all-orders levels.
 */
namespace LanlaLor.DAL.DataObjects.Store
{
    public class StoreItemPriceChangedObject
    {
		public MoneyObject TotalOrderCost { get; set; }
		public MoneyObject TotalCostForAllInventoryOrders { get; set; }
		public MoneyObject TotalOrdersCost { get; set; }
		public MoneyObject TotalPrice { get; set; }
		public MoneyObject TotalPriceWithoutDiscount { get; set; }
    }
}
