/*
 * Lists store orders filtered by status. On load it fetches the first status, and tapping a tab
 * fetches the orders for the status that the tab's title maps to. A successful fetch replaces
 * Orders with a new collection, and the second argument to GetStoreOrders is 1 in every call.
 */
using LanlaLor.DAL;
using LanlaLor.DAL.DataObjects.Store;
using LanlaLor.Helpers;
using Syncfusion.XForms.TabView;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using static LanlaLor.DAL.DataService;

namespace LanlaLor.ViewModels.Store;

class StoreOrdersViewModel : BaseViewModel
{
    public ICommand TabItemTappedCommand => MakeRelayCommand(TabItemTappedAction);
    public ObservableCollection<StoreOrderObject> Orders
    {
        get => Get<ObservableCollection<StoreOrderObject>>();
        set => Set(value);
    }

    async Task TabItemTappedAction(object obj)
    {
        if (obj is TabItemTappedEventArgs arg)
        {
            ShowLoading();
            RequestResult<StoreOrdersObject> requestResult = default;
            // Tab titles must match these strings exactly. They map in order to statuses 1 through
            // 5, and any other title makes no request.
            switch (arg.TabItem.Title)
            {
                case "Новый":
                    requestResult = await StoreDataService.GetStoreOrders(1, 1, CancellationToken);
                    break;
                case "Подтвержден":
                    requestResult = await StoreDataService.GetStoreOrders(2, 1, CancellationToken);
                    break;
                case "Доставлен":
                    requestResult = await StoreDataService.GetStoreOrders(3, 1, CancellationToken);
                    break;
                case "Отклонен":
                    requestResult = await StoreDataService.GetStoreOrders(4, 1, CancellationToken);
                    break;
                case "Возвращён":
                    requestResult = await StoreDataService.GetStoreOrders(5, 1, CancellationToken);
                    break;
                default:
                    break;
            }
            // Only a successful result replaces the orders; an unmatched title leaves
            // requestResult at its default.
            if (requestResult?.Status == RequestStatus.Ok)
                Orders = new(requestResult.Data.Orders);
            HideLoading();
        }
    }
    public override async Task LoadDataAsync()
    {
        await LoadDataLayer(async () =>
        {
            // Starts on status 1, the same request the first tab makes. A failed request leaves
            // State unset and returns false.
            var requestResult = await StoreDataService.GetStoreOrders(1, 1, CancellationToken);
            if (requestResult.Status == RequestStatus.Ok)
            {
                Orders = new(requestResult.Data.Orders);
                State = "Normal";
                return true;
            }
            return false;
        });
    }
}
