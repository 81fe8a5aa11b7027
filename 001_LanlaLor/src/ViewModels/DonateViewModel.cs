/*
 * Shows the donations open to the current child and hands the chosen one to the payment page.
 * LoadDataAsync fetches the donation data. An empty AvailableDonations list switches the state to
 * "NoData" without assigning Donate. PayCommand passes the selected AvailableDonationObject under
 * "AvailableDonation", the key DonatePayViewModel reads.
 */
using LanlaLor.DAL;
using LanlaLor.DAL.DataObjects;
using LanlaLor.DAL.DataObjects.Donate;
using static LanlaLor.DAL.DataService;
using LanlaLor.Helpers;
using LanlaLor.Services;
using LanlaLor.Services.Localization;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace LanlaLor.ViewModels
{
    class DonateViewModel : BaseViewModel
    {
        #region Commands

        public ICommand PayCommand => MakeRelayCommand(PayAction);

        #endregion

        #region Properties

        public DonateObject Donate { get => Get<DonateObject>(); set => Set(value); }

        #endregion

        #region Actions


        /// <summary>
        /// Parameters that are not an AvailableDonationObject are ignored.
        /// </summary>
        async Task PayAction(object obj)
        {
            if (obj is AvailableDonationObject availableDonation)
            {
                await NavigateToAsync(PageNameEnum.DonatePay, NavigationModeEnum.Normal, new Dictionary<string, object>(){ { "AvailableDonation", availableDonation } });
            }
        }

        #endregion

        #region Methods

        public async override Task LoadDataAsync()
        {
            await LoadDataLayer(async () =>
            {
                var result = await AccountDataService.GetAvailableDonations((int)SettingsService.CurrentChildId, CancellationToken);
                if (result.Status == RequestStatus.Ok && result.Data != null)
                {
                    // An empty list still counts as a successful load (true), only with the
                    // "NoData" state instead of "Normal".
                    if (!result.Data.AvailableDonations.Any())
                    {
                        State = "NoData";
                        return true;
                    }
                    Donate = result.Data;
                    State = "Normal";
                    return true;
                }
                return false;
            });
        }

        #endregion
    }
}
