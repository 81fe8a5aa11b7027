/*
 * A store order line: order, inventory, item and franchisee ids, item preview and name, school,
 * characteristic values, quantity, total cost and price as MoneyDto, state, time and a
 * payment-processing flag.
 */
using System;
using System.Collections.Generic;

namespace LanlaLor.DAL.DataServices.Remote.Dto.Store
{
    public class StoreOrderDto
    {
        public int OrderId { get; set; }
        
        public int InventoryId { get; set; }

        public int ItemId { get; set; }

        public int FranchiseeId { get; set; }

        public string ItemPreviewPath { get; set; }

        public string ItemName { get; set; }

        public string SchoolName { get; set; }

        public IEnumerable<ItemCharacteristicValueDto> ItemCharacteristicValues { get; set; }
        public int Quantity { get; set; }
        public MoneyDto TotalCost { get; set; }
        public MoneyDto Price { get; set; }
        /// <summary>
        /// State is a raw int with no enum attached.
        /// </summary>
        public int State { get; set; }
        public DateTime DateTime { get; set; }
        public bool IsBeingProcessedByPaymentSystem { get; set; }
    }
}
