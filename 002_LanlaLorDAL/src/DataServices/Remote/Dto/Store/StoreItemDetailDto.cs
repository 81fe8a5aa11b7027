/*
 * Holds a store item's full card: ids, name, description, ItemPhotoDto photos, prices with and
 * without discount as MoneyDto, and CharacteristicDto entries; StoreItemDto is the shorter form
 * with a single preview path.
 */
using System.Collections.Generic;

namespace LanlaLor.DAL.DataServices.Remote.Dto.Store
{
    public class StoreItemDetailDto
    {
        public int ItemId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public IEnumerable<ItemPhotoDto> PhotoDtos { get; set; }
        public int CustomerId { get; set; }
        public int InventoryId { get; set; }
        public MoneyDto Price { get; set; }
        public MoneyDto PriceWithoutDiscount { get; set; }
        public IEnumerable<CharacteristicDto> Characteristics { get; set; }
    }
}
