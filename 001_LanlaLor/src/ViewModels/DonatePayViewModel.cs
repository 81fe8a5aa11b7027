/*
 * Turns a chosen donation into a payment page. LoadDataAsync reads the AvailableDonationObject
 * passed under "AvailableDonation", requests payment details for its child, group and sum, and
 * exposes the returned ShopUrl as PayUrl. NavigatedCommand then watches each web navigation and
 * returns to the Donate page once the URL reports an outcome.
 */
using LanlaLor.DAL;
using LanlaLor.DAL.DataObjects;
using LanlaLor.DAL.DataObjects.Donate;
using static LanlaLor.DAL.DataService;
using LanlaLor.Helpers;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace LanlaLor.ViewModels
{
    class DonatePayViewModel : BaseViewModel
    {
        #region Commands

        public ICommand NavigatedCommand => MakeRelayCommand(NavigatedAction);

        #endregion

        #region Properties

        public string PayUrl { get => Get<string>(); set => Set(value); }

        #endregion

        #region Actions

        /// <summary>
        /// The parameter must be a WebNavigationEventArgs, since it is cast directly. The match is
        /// a case-sensitive substring test anywhere in the URL: a URL ending in "/Success" returns
        /// to Donate, while one ending in "/success" does not.
        /// </summary>
        async Task NavigatedAction(object o)
        {
            var e = (WebNavigationEventArgs)o;
            if (e.Url.Contains("Success") || e.Url.Contains("Fail"))
                await NavigateToAsync(PageNameEnum.Donate, NavigationModeEnum.Normal, sleepDurationInMs: 1);
        }

        #endregion

        #region Methods

        public async override Task LoadDataAsync()
        {
            await LoadDataLayer(async () =>
            {
                if (NavigationParams.TryGetValue("AvailableDonation", out AvailableDonationObject availableDonation))
                {
                    // The service takes the sum as a double, hence the cast.
                    var result = await AccountDataService.DonatePaymentDetail(availableDonation.ChildId, availableDonation.GroupId, (double)availableDonation.Sum, CancellationToken);
                    if (result.Status == RequestStatus.Ok && result.Data != null)
                    {
                        PayUrl = result.Data.ShopUrl;
                        State = "Normal";
                        return true;
                    }
                }
                // Reached when the navigation parameter is missing or the request does not return
                // Ok with data.
                return false;
            });
        }

        #endregion
    }
}
