/*
 * A short store item entry: id, name, one preview path and two MoneyDto prices.
 */
namespace LanlaLor.DAL.DataServices.Remote.Dto.Store
{
    public class StoreItemDto
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string PreviewPath { get; set; }
        public MoneyDto Price { get; set; }
        public MoneyDto PriceWithoutDiscount { get; set; }
    }
}
