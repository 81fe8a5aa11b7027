/*
 * Backs the store cart screen: it fetches carts from the store service, shows the one whose orders
 * belong to the selected school, and lets the user change or remove items. LoadDataAsync runs
 * first; when more than one cart comes back it loads the school list and shows a picker, and each
 * later school choice refetches carts through Update. The quantity and delete commands call the
 * service and then patch the shared Orders list and StoreCart totals from the reply instead of
 * reloading. The create-order command either opens the payment page or submits the cart directly.
 */
using LanlaLor.DAL;
using LanlaLor.DAL.DataObjects.Store;
using static LanlaLor.DAL.DataService;
using LanlaLor.DAL.DataServices.Remote.Interfaces;
using LanlaLor.Helpers;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace LanlaLor.ViewModels.Store
{
    class StoreCartViewModel : BaseViewModel
    {
        public ICommand QuantityMinusCommand => MakeRelayCommand(QuantityMinusAction);

        public ICommand QuantityPlusCommand => MakeRelayCommand(QuantityPlusAction);

        public ICommand DeleteItemCommand => MakeRelayCommand(DeleteItemAction);

        public ICommand CreateOrderCommand => MakeRelayCommand(CreateOrderAction);

        public ICommand OrdersCommand => MakeRelayCommand(OrdersAction);

        public StoreCartObject StoreCart { get => Get<StoreCartObject>(); set => Set(value); }

        public ObservableCollection<StoreSchoolObject> Schools { get => Get<ObservableCollection<StoreSchoolObject>>(); set => Set(value); }

        public ObservableCollection<StoreOrderObject> Orders { get => Get<ObservableCollection<StoreOrderObject>>(); set => Set(value); }

        public bool DisplayItemsColorWarning { get => Get<bool>(false); set => Set(value); }

        /// <summary>
        /// Setting a non-null school starts a background refetch of the cart for that school;
        /// setting null only stores the value and keeps the current cart and orders.
        /// </summary>
        public StoreSchoolObject SelectedSchool { get => Get<StoreSchoolObject>(); set
            {
                Set(value);
                if (value != null)
                {
                    Update(value);
                }
            } }

        /// <summary>
        /// Refetches all carts and keeps the first one containing an order with the school's
        /// franchisee id; on a failed request the previous cart, orders and warning stay unchanged,
        /// though the loading indicator is still hidden.
        /// </summary>
        private async void Update(StoreSchoolObject selectedSchool)
        {
            ShowLoading();
            var result = await StoreDataService.GetStoreCart(CancellationToken, 1);

            if (result.Status == RequestStatus.Ok)
            {
                StoreCart = result.Data.FirstOrDefault(x => x.Orders.Any(y => y.FranchiseeId == selectedSchool.FranchiseeId));

                if (StoreCart?.Orders != null)
                {
                    // OrderBy on a bool sorts false before true, so orders not being processed by
                    // the payment system come first.
                    Orders = new ObservableCollection<StoreOrderObject>(StoreCart.Orders.OrderBy(x => x.IsBeingProcessedByPaymentSystem));
                }

                if(StoreCart != null)
                {
                    // The warning appears only when the cart asks for it and at least one order is
                    // listed.
                    DisplayItemsColorWarning = StoreCart.DisplayItemsColorWarning && Orders.Any();
                }
                else
                {
                    // No cart matches this school, so the list is cleared and the warning hidden
                    // rather than leaving another school's items on screen.
                    Orders = new ObservableCollection<StoreOrderObject>();
                    DisplayItemsColorWarning = false;
                }
            }

            HideLoading();
        }

        public bool SchoolPickerVisible { get => Get<bool>(false); set => Set(value); }

        async Task QuantityMinusAction(object obj)
        {
            // This command never takes a quantity below 1; removing an item goes through
            // DeleteItemCommand.
            if (obj is StoreOrderObject item && item.Quantity > 1)
            {
                ShowLoading();
                var result = await StoreDataService.StoreItemCartQuantityChange(item.OrderId,--item.Quantity, CancellationToken); ;

                HideLoading();

                if (result.Status == RequestStatus.Ok)
                {
                    // The reply carries both the line total and the total for the whole cart,
                    // which are written back into the shared list and cart.
                    var index = Orders.IndexOf(Orders.First(x => x.OrderId == item.OrderId));
                    Orders[index].TotalCost = result.Data.TotalOrderCost;
                    Orders[index].Quantity= item.Quantity--;
                    StoreCart.TotalOrdersCost = result.Data.TotalCostForAllInventoryOrders;
                }
            }
        }

        async Task QuantityPlusAction(object obj)
        {
            if (obj is StoreOrderObject item)
            {
                ShowLoading();
                // The prefix increment changes the item's own Quantity before the request, and
                // that new value is what the service receives; there is no upper bound here.
                var result = await StoreDataService.StoreItemCartQuantityChange(item.OrderId, ++item.Quantity, CancellationToken); ;

                HideLoading();

                if (result.Status == RequestStatus.Ok)
                {
                    var index = Orders.IndexOf(Orders.First(x => x.OrderId == item.OrderId));
                    Orders[index].TotalCost = result.Data.TotalOrderCost;
                    Orders[index].Quantity = item.Quantity++;
                    StoreCart.TotalOrdersCost = result.Data.TotalCostForAllInventoryOrders;
                }
            }
        }

        async Task CreateOrderAction(object obj)
        {
            // Nothing happens while the list is empty or not yet loaded.
            if (Orders?.Any() == true)
            {
                // Carts payable online go to the payment details page with their inventory id;
                // other carts are submitted directly, and after a confirmation toast the page
                // navigates back.
                if (StoreCart.CanBeOrderedOnline)
                {
                    await NavigateToAsync(PageNameEnum.StorePaymentDetail, NavigationModeEnum.Normal,
                        new Dictionary<string, object>() { { "InventoryId", StoreCart.InventoryId } });
                }
                else
                {
                    ShowLoading();

                    var result = await StoreDataService.StoreCreateNewOrder(StoreCart.InventoryId, CancellationToken);

                    HideLoading();

                    if (result.Status == RequestStatus.Ok)
                    {
                        ShowToast("Заказ создан");
                        await NavigateBackAsync();
                    }
                }

            }
        }

        async Task OrdersAction(object obj)
        {
            await NavigateToAsync(PageNameEnum.StoreOrders, NavigationModeEnum.Normal);
        }

        async Task DeleteItemAction(object obj)
        {
            if (obj is StoreOrderObject item)
            {
                ShowLoading();

                var result = await StoreDataService.DeleteItemToCart(item.OrderId, CancellationToken);

                HideLoading();

                if (result.Status == RequestStatus.Ok)
                {
                    // On success the item is removed locally and the cart total is taken from the
                    // reply; the warning is recomputed because the list may now be empty.
                    Orders.Remove(Orders.FirstOrDefault(x => x.OrderId == item.OrderId));
                    StoreCart.TotalOrdersCost = result.Data.TotalOrdersCost;
                    DisplayItemsColorWarning = StoreCart.DisplayItemsColorWarning && Orders.Any();
                }
            }
        }

        public override async Task LoadDataAsync()
        {
            await LoadDataLayer(async () =>
            {
                var getCart = await StoreDataService.GetStoreCart(CancellationToken, 1);

                if(getCart.Status == RequestStatus.Ok)
                {
                    // With more than one cart, the school list is loaded and the picker shown so
                    // the user can choose which cart to view.
                    if(getCart.Data.Count() > 1)
                    {
                        var getSchools = await StoreDataService.GetStoreSchools(CancellationToken);

                        if(getSchools.Status == RequestStatus.Ok)
                        {
                            Schools = new ObservableCollection<StoreSchoolObject>(getSchools.Data);
                        }

                        // Assigning the first school fires the setter, which starts Update in the
                        // background, while the next line picks the matching cart right away from
                        // data already fetched; the null-conditional leaves the selection null if
                        // no school list came back.
                        SelectedSchool = getSchools.Data?.FirstOrDefault();
                        SchoolPickerVisible = true;

                        StoreCart = getCart.Data.FirstOrDefault(x => x.Orders.Any(y => y.FranchiseeId == SelectedSchool?.FranchiseeId));
                    }
                    else
                    {
                        StoreCart = getCart.Data.FirstOrDefault();
                    }

                    if(StoreCart != null)
                    {
                        Orders = new ObservableCollection<StoreOrderObject>(StoreCart.Orders.OrderBy(x => x.IsBeingProcessedByPaymentSystem));
                        DisplayItemsColorWarning = StoreCart.DisplayItemsColorWarning && Orders.Any();
                    }

                    State = PageState.Normal;

                    return true;
                }

                // A failed cart request returns false without touching State, leaving the outcome
                // to LoadDataLayer.
                return false;
            });
        }
    }
}
