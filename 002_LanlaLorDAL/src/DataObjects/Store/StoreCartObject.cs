/*
 * Describes a store cart tied to one inventory, holding its orders, its total cost and two display
 * flags. Only TotalOrdersCost raises a change notification; the other properties do not.
 */
using LanlaLor.DAL.Helpers;
using System.Collections.Generic;

namespace LanlaLor.DAL.DataObjects.Store
{
    public class StoreCartObject : ObservableProperty
    {
		private MoneyObject _totalOrdersCost;
		public MoneyObject TotalOrdersCost
		{
			get => _totalOrdersCost;
			set
			{
				_totalOrdersCost = value;
				OnPropertyChanged(nameof(TotalOrdersCost));
			}
		}

		public int InventoryId { get; set; }
		public List<StoreOrderObject> Orders { get; set; }
		public bool CanBeOrderedOnline { get; set; }
		public bool DisplayItemsColorWarning { get; set; }
    }
}
