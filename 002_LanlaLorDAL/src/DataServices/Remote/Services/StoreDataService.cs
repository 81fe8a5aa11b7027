/*
 * Wraps each store endpoint of IApiService (schools, items, categories, cart, orders and payment)
 * in the MakeRequest helper of the base class. Every method hands MakeRequest a lambda that starts
 * the API call, a mapping function, the cancellation token and true, then returns the resulting
 * RequestResult. DtoObjectMappingService maps responses to a single store object or to a list.
 * Calls with no specific result type use an identity lambda and yield a plain object. The class
 * declares no fields, so it keeps no state of its own beyond what the base class holds.
 */
using System.Threading;
using System.Threading.Tasks;
using LanlaLor.DAL.DataObjects.Store;
using LanlaLor.DAL.DataServices.Remote.Dto.Store;
using LanlaLor.DAL.DataServices.Remote.Interfaces;
using LanlaLor.DAL.DataServices.Remote.RequestDto.Store;
using LanlaLor.DAL.Helpers;

namespace LanlaLor.DAL.DataServices.Remote.Services
{
    public class StoreDataService : BaseRemoteDataService<IApiService>, IStoreDataService
    {
        /// <summary>
        /// The optional unauthorized callback and language function default to null and are passed
        /// unchanged to the base constructor.
        /// </summary>
        public StoreDataService(IApiService apiService, System.Action onUnauthorizedEvent = null, System.Func<string> langFunc = null) : base(apiService, onUnauthorizedEvent, langFunc)
        {
        }

        public async Task<RequestResult<System.Collections.Generic.IEnumerable<StoreSchoolObject>>>
            GetStoreSchools(CancellationToken token)
        {
            // Passing a lambda rather than a started task lets MakeRequest decide when to invoke
            // the API call.
            return await MakeRequest(() => ApiService.GetStoreSchools(token),
                DtoObjectMappingService.MapList<StoreSchoolObject>, token, true);
        }
        /// <summary>
        /// Filter and paging arguments are forwarded unchanged; page and pageSize are not validated
        /// here.
        /// </summary>
        public async Task<RequestResult<System.Collections.Generic.IEnumerable<StoreItemObject>>>
            GetStoreItems(int franchiseeId, int[] selectedCategories, string itemName, int page, int pageSize, CancellationToken token)
        {
            return await MakeRequest(() => ApiService.GetStoreItems(franchiseeId, selectedCategories, itemName, page, pageSize, token),
                DtoObjectMappingService.MapList<StoreItemObject>, token, true);
        }
        public async Task<RequestResult<System.Collections.Generic.IEnumerable<StoreCategoryObject>>>
            GetCategoriesTree(int franchiseeId, CancellationToken token)
        {
            return await MakeRequest(() => ApiService.GetCategoriesTree(franchiseeId, token),
                DtoObjectMappingService.MapList<StoreCategoryObject>, token, true);
        }
        public async Task<RequestResult<StoreItemDetailObject>>
            GetStoreItem(int franchiseeId, int itemId, CancellationToken token)
        {
            return await MakeRequest(() => ApiService.GetStoreItem(franchiseeId, itemId, token),
                DtoObjectMappingService.Map<StoreItemDetailObject>, token, true);
        }
        /// <summary>
        /// The identity mapping returns the raw response as object, so callers must cast or inspect
        /// it themselves.
        /// </summary>
        public async Task<RequestResult<object>>
            AddItemToCart(AddItemToCartRequestDto model, CancellationToken token)
        {
            return await MakeRequest(() => ApiService.AddItemToCart(model, token),
                a => a, token, true);
        }
        /// <summary>
        /// DeleteItemToCart, StoreItemCartQuantityChange and StoreItemCharacteristicPrice all map
        /// their response to StoreItemPriceChangedObject.
        /// </summary>
        public async Task<RequestResult<StoreItemPriceChangedObject>>
            DeleteItemToCart(int orderId, CancellationToken token)
        {
            return await MakeRequest(() => ApiService.DeleteItemToCart(orderId, token),
                DtoObjectMappingService.Map<StoreItemPriceChangedObject>, token, true);
        }
        /// <summary>
        /// token comes before currentId because an optional parameter must come last; if currentId
        /// is omitted, 1 is sent.
        /// </summary>
        public async Task<RequestResult<System.Collections.Generic.IEnumerable<StoreCartObject>>>
            GetStoreCart(CancellationToken token, int currentId = 1)
        {
            return await MakeRequest(() => ApiService.GetStoreCart(currentId, token),
                DtoObjectMappingService.MapList<StoreCartObject>, token, true);
        }
        public async Task<RequestResult<object>>
            StoreCreateNewOrder(int inventoryId, CancellationToken token)
        {
            return await MakeRequest(() => ApiService.StoreCreateNewOrder(inventoryId, token),
                a => a, token, true);
        }
        /// <summary>
        /// currentState and page pass straight through, and the whole response maps to one
        /// StoreOrdersObject rather than a list.
        /// </summary>
        public async Task<RequestResult<StoreOrdersObject>>
            GetStoreOrders(int currentState, int page,CancellationToken token)
        {
            return await MakeRequest(() => ApiService.GetStoreOrders(currentState, page, token),
                DtoObjectMappingService.Map<StoreOrdersObject>, token, true);
        }
        public async Task<RequestResult<StoreItemPriceChangedObject>>
            StoreItemCartQuantityChange(int orderId, int quantity, CancellationToken token)
        {
            return await MakeRequest(() => ApiService.StoreItemCartQuantityChange(orderId, quantity, token),
                DtoObjectMappingService.Map<StoreItemPriceChangedObject>, token, true);
        }
        /// <summary>
        /// characteristicValueIds is forwarded as is, so an empty or null array reaches the API
        /// unchanged.
        /// </summary>
        public async Task<RequestResult<StoreItemPriceChangedObject>>
            StoreItemCharacteristicPrice(int itemId, int inventoryId, int[] characteristicValueIds, CancellationToken token)
        {
            return await MakeRequest(() => ApiService.StoreItemCharacteristicPrice(itemId, inventoryId, characteristicValueIds, token),
                DtoObjectMappingService.Map<StoreItemPriceChangedObject>, token, true);
        }
        public async Task<RequestResult<StoreConfirmPaymentObject>>
            ConfirmStorePayment(int inventoryId, int currentId, CancellationToken token)
        {
            return await MakeRequest(() => ApiService.ConfirmStorePayment(inventoryId, currentId, token),
                DtoObjectMappingService.Map<StoreConfirmPaymentObject>, token, true);
        }
        public async Task<RequestResult<object>>
            SetOrdersToProcessedState(int paymentId, CancellationToken token)
        {
            return await MakeRequest(() => ApiService.SetOrdersToProcessedState(paymentId, token)
                ,a => a, token, true);
        }
        /// <summary>
        /// The count comes back untyped as object through the identity mapping.
        /// </summary>
        public async Task<RequestResult<object>>
            GetNumberOfOrdersInCart(int cartId, CancellationToken token)
        {
            return await MakeRequest(() => ApiService.GetNumberOfOrdersInCart(cartId, token)
                , a => a, token, true);
        }
    }
}
