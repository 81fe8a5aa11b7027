/*
 * Describes a store item's detail view: its photos, the characteristics a buyer configures and
 * prices with and without discount. Only Price raises a change notification, so it is the one
 * value here that bound views see change after load.
 */
using LanlaLor.DAL.Helpers;
using System.Collections.Generic;

namespace LanlaLor.DAL.DataObjects.Store
{
    public class StoreItemDetailObject : ObservableProperty
    {

		private MoneyObject _price;
		public MoneyObject Price
		{
			get => _price;
			set
			{
				_price = value;
				OnPropertyChanged(nameof(Price));
			}
		}

		public int ItemId { get; set; }
		public string Name { get; set; }
		public string Description { get; set; }
		public List<ItemPhotoObject> PhotoDtos { get; set; }
		public int CustomerId { get; set; }
		public int InventoryId { get; set; }
		public MoneyObject PriceWithoutDiscount { get; set; }
		/// <summary>
		/// Each entry is a CharacteristicObject, which keeps its own picker, entry and selection
		/// state.
		/// </summary>
		public List<CharacteristicObject> Characteristics { get; set; }
    }
}
