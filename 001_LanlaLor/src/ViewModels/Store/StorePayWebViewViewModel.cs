/*
 * Hosts the payment page in a web view. LoadDataAsync takes the URL that
 * StorePaymentDetailViewModel passes under Url, and each navigation event is checked for
 * completion.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using LanlaLor.DAL.DataObjects.Store;
using LanlaLor.Helpers;
using Xamarin.Forms;

namespace LanlaLor.ViewModels.Store;

class StorePayWebViewViewModel : BaseViewModel
{
    public ICommand NavigatedCommand => MakeRelayCommand(NavigatedAction);
    public string PayUrl
    {
        get => Get<string>();
        set => Set(value);
    }
    async Task NavigatedAction(object o)
    {
        // Any URL containing Success moves to the personal card page in Detail mode, while other
        // URLs keep the user in the web view.
        if (((WebNavigationEventArgs)o).Url.Contains("Success"))
        {
            await NavigateToAsync(PageNameEnum.PersonalCard, NavigationModeEnum.Detail);
        }
    }
    public override async Task LoadDataAsync()
    {
        await LoadDataLayer(async () =>
        {
            if(NavigationParams.TryGetValue("Url", out string url)){
                PayUrl = url;
                State = "Normal";
                return true;
            }
            return false;
        });
    }
}
