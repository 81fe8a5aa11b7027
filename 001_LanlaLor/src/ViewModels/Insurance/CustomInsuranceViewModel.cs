/*
 * Registers a custom insurance period for the current child. The user picks start and end dates,
 * both defaulting to now, and AddCommand sends them to the server.
 */
using LanlaLor.DAL;
using static LanlaLor.DAL.DataService;
using LanlaLor.Helpers;
using LanlaLor.Services;
using System;
using System.Threading.Tasks;
using System.Windows.Input;

namespace LanlaLor.ViewModels.Insurance
{
    internal class CustomInsuranceViewModel : BaseViewModel
    {
        public ICommand AddCommand => MakeRelayCommand(AddAction);

        public DateTime StartDate
        {
            get => Get<DateTime>(DateTime.Now);
            set => Set(value);
        }

        public DateTime EndDate
        {
            get => Get<DateTime>(DateTime.Now);
            set => Set(value);
        }

        /// <summary>
        /// Shows the loading overlay around the request. On success it returns to the insurances
        /// list; on failure the form stays with its dates.
        /// </summary>
        private async Task AddAction(object obj)
        {
            ShowLoading();

            var result = await AccountDataService.CustomInsurance((int)SettingsService.CurrentChildId, StartDate, EndDate, CancellationToken);

            HideLoading();

            if (result.Status == RequestStatus.Ok)
            {
                await NavigateToAsync(PageNameEnum.Insurances, NavigationModeEnum.Detail);
            }
        }

        public override async Task LoadDataAsync()
        {
            await LoadDataLayer(async () =>
            {
                State = LoadStateEnum.Normal.ToString();

                return true;
            });
        }
    }
}
