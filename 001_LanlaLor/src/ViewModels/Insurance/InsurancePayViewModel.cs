/*
 * Hosts the payment web page, whose PaymentUrl comes from the object passed under "Payment". It
 * shows the loading overlay while the web view navigates. Once a loaded URL contains "Success", it
 * returns to the insurances list.
 */
using LanlaLor.Helpers;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace LanlaLor.ViewModels.Insurance
{
    internal class InsurancePayViewModel : BaseViewModel
    {
        public ICommand NavigatedCommand => MakeRelayCommand(NavigatedAction);
        public ICommand NavigatingCommand => MakeRelayCommand(NavigatingAction);

        public string PayUrl
        {
            get => Get<string>();
            set => Set(value);
        }

        private async Task NavigatingAction(object obj)
        {
            ShowLoading();
        }
        private async Task NavigatedAction(object o)
        {
            HideLoading();
            // Any finished page whose URL includes "Success" counts as a completed payment.
            if ((o as WebNavigationEventArgs).Url.Contains("Success"))
                await NavigateToAsync(PageNameEnum.Insurances, NavigationModeEnum.Detail);
        }

        public override async Task LoadDataAsync()
        {
            await LoadDataLayer(async () =>
            {
                // If the payment parameter is missing, the load fails.
                if (NavigationParams.TryGetValue("Payment", out DAL.DataObjects.PaymentObject payment))
                {
                    PayUrl = payment.PaymentUrl;
                    State = LoadStateEnum.Normal.ToString();

                    return true;
                }
                return false;
            });
        }
    }
}
