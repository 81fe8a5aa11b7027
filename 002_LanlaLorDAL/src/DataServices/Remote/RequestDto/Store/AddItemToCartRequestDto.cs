/*
 * Adds a quantity of one store item for a customer and franchisee, with the chosen characteristics
 * as CharacteristicObject entries.
 */
using LanlaLor.DAL.DataObjects.Store;
using System.Collections.Generic;

namespace LanlaLor.DAL.DataServices.Remote.RequestDto.Store
{
    public class AddItemToCartRequestDto
    {
        public int ItemId { get; set; }

        public int CustomerId { get; set; }

        public int FranchiseeId { get; set; }

        public int Quantity { get; set; }

        public List<CharacteristicObject> Characteristics { get; set; }
    }
}
