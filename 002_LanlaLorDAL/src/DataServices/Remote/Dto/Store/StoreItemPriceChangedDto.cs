/*
 * Holds five MoneyDto totals side by side: TotalOrderCost, TotalCostForAllInventoryOrders,
 * TotalOrdersCost, TotalPrice and TotalPriceWithoutDiscount.
 */
namespace LanlaLor.DAL.DataServices.Remote.Dto.Store
{
    public class StoreItemPriceChangedDto
    {
        public MoneyDto TotalOrderCost { get; set; }
        public MoneyDto TotalCostForAllInventoryOrders { get; set; }
        public MoneyDto TotalOrdersCost { get; set; }
        public MoneyDto TotalPrice { get; set; }
        public MoneyDto TotalPriceWithoutDiscount { get; set; }
    }
}
