/*
 * Confirms a store payment and starts it. Loading requests the payment confirmation for the
 * InventoryId passed in navigation. PayCommand then marks the orders processed under that
 * payment's PaymentId and opens the web view on its ShopUrl.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using LanlaLor.DAL;
using LanlaLor.DAL.DataObjects.Store;
using static LanlaLor.DAL.DataService;
using LanlaLor.Helpers;

namespace LanlaLor.ViewModels.Store;

class StorePaymentDetailViewModel : BaseViewModel
{
    public ICommand PayCommand => MakeRelayCommand(PayAction);
    public StoreConfirmPaymentObject StoreConfirmPayment
    {
        get => Get<StoreConfirmPaymentObject>();
        set => Set(value);
    }
    async Task PayAction()
    {
        ShowLoading();
        // Needs StoreConfirmPayment from a successful load. Only a successful request opens the
        // web view, passing ShopUrl under the Url key that StorePayWebViewViewModel reads; on
        // failure the page stays.
        var requestResult = await StoreDataService.SetOrdersToProcessedState(StoreConfirmPayment.PaymentId, CancellationToken);
        HideLoading();
        if (requestResult.Status == RequestStatus.Ok)
        {
            await NavigateToAsync(PageNameEnum.StorePayWebView,
                NavigationModeEnum.Normal, new() { ["Url"] = StoreConfirmPayment.ShopUrl });
        }
    }

    public override async Task LoadDataAsync()
    {
        await LoadDataLayer(async () =>
        {
            if (NavigationParams.TryGetValue("InventoryId", out int inventoryId))
            {
                var requestresult = await StoreDataService.ConfirmStorePayment(inventoryId, 1, CancellationToken);
                if (requestresult.Status == RequestStatus.Ok)
                {
                    StoreConfirmPayment = requestresult.Data;
                    State = "Normal";
                    return true;
                }
            }
            return false;
        });
    }
}
