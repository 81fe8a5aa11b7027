/*
 * Describes one store order line: the item, its chosen characteristic values, unit Price, Quantity
 * and TotalCost, plus state code, timestamp and a payment-processing flag. Quantity and TotalCost
 * raise change notifications through the inherited OnPropertyChanged. Setting Quantity does not
 * recompute TotalCost, so a caller that changes the quantity must also assign the new total for
 * both to stay in step.
 */
using LanlaLor.DAL.Helpers;
using System;
using System.Collections.Generic;

namespace LanlaLor.DAL.DataObjects.Store
{
	public class StoreOrderObject : ObservableProperty
	{
		private int _quantity;
		public int Quantity
		{
			get => _quantity;
			set
			{
				_quantity = value;
				OnPropertyChanged(nameof(Quantity));
			}
		}

		private MoneyObject _totalCost;
		public MoneyObject TotalCost
		{
			get => _totalCost;
			set
			{
				_totalCost = value;
				OnPropertyChanged(nameof(TotalCost));
			}
		}

		public int OrderId { get; set; }
		public int InventoryId { get; set; }
		public int ItemId { get; set; }
		public int FranchiseeId { get; set; }
		public string ItemPreviewPath { get; set; }
		public string ItemName { get; set; }
		public string SchoolName { get; set; }		
		public MoneyObject Price { get; set; }
		public List<ItemCharacteristicValueObject> ItemCharacteristicValues { get; set; }
		public int State { get; set; }
		public DateTime DateTime { get; set; }
		public bool IsBeingProcessedByPaymentSystem { get; set; }

	}
}
