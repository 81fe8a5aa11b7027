/*
 * A store item as listed: identifier, name, preview path and prices with and without discount.
 */
namespace LanlaLor.DAL.DataObjects.Store
{
    public class StoreItemObject
    {
		public int Id { get; set; }
		public string Name { get; set; }
		public string PreviewPath { get; set; }
		public MoneyObject Price { get; set; }
		public MoneyObject PriceWithoutDiscount { get; set; }
    }
}
