/*
 * Declares the asynchronous remote calls for the in-app store: schools, paged and filtered items,
 * a category tree, item details, the cart, orders and payment confirmation. Every call returns a
 * Task of RequestResult and takes a CancellationToken. StoreItemCartQuantityChange,
 * DeleteItemToCart and StoreItemCharacteristicPrice all return a StoreItemPriceChangedObject.
 */
using LanlaLor.DAL.DataObjects.Store;
using LanlaLor.DAL.DataServices.Remote.RequestDto.Store;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace LanlaLor.DAL.DataServices.Remote.Interfaces
{
    public interface IStoreDataService
    {
        Task<RequestResult<IEnumerable<StoreSchoolObject>>> GetStoreSchools(CancellationToken token);

        /// <summary>
        /// Items are filtered by franchisee, an array of category ids and an item name, then paged
        /// by page and pageSize.
        /// </summary>
        Task<RequestResult<IEnumerable<StoreItemObject>>> GetStoreItems(int franchiseeId, int[] selectedCategories, string itemName, int page, int pageSize, CancellationToken token);

        Task<RequestResult<IEnumerable<StoreCategoryObject>>> GetCategoriesTree(int franchiseeId, CancellationToken token);

        /// <summary>
        /// The token precedes currentId, which defaults to 1. ConfirmStorePayment takes its
        /// currentId explicitly.
        /// </summary>
        Task<RequestResult<IEnumerable<StoreCartObject>>> GetStoreCart(CancellationToken token, int currentId = 1);

        Task<RequestResult<StoreItemDetailObject>> GetStoreItem(int franchiseeId, int itemId, CancellationToken token);

        Task<RequestResult<StoreOrdersObject>> GetStoreOrders(int currentState, int page, CancellationToken token);

        Task<RequestResult<StoreItemPriceChangedObject>> StoreItemCartQuantityChange(int orderId, int quantity, CancellationToken token);

        Task<RequestResult<StoreItemPriceChangedObject>> DeleteItemToCart(int orderId, CancellationToken token);

        Task<RequestResult<StoreItemPriceChangedObject>> StoreItemCharacteristicPrice(int itemId, int inventoryId, int[] characteristicValueIds, CancellationToken token);

        Task<RequestResult<StoreConfirmPaymentObject>> ConfirmStorePayment(int inventoryId, int currentId, CancellationToken token);

        Task<RequestResult<object>> AddItemToCart(AddItemToCartRequestDto model, CancellationToken token);

        Task<RequestResult<object>> StoreCreateNewOrder(int inventoryId, CancellationToken token);

        Task<RequestResult<object>> SetOrdersToProcessedState(int paymentId, CancellationToken token);

        Task<RequestResult<object>> GetNumberOfOrdersInCart(int cartId, CancellationToken token);
    }
}
