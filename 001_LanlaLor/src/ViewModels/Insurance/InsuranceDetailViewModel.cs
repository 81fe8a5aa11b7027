/*
 * Shows one insurance policy passed in navigation under "Insurance" and opens its document link on
 * request.
 */
using DAL_Objects = LanlaLor.DAL.DataObjects.Insurance;
using LanlaLor.Helpers;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;

namespace LanlaLor.ViewModels.Insurance
{
    internal class InsuranceDetailViewModel : BaseViewModel
    {
        public ICommand DownloadInsuranceCommand => MakeRelayCommand(DownloadInsuranceAction);

        public DAL_Objects.InsuranceObject Insurance
        {
            get => Get<DAL_Objects.InsuranceObject>();
            set => Set(value);
        }

        private async Task DownloadInsuranceAction(object obj)
        {
            // Opens the policy's InsuranceLink in the system browser.
            await Browser.OpenAsync(Insurance.InsuranceLink);
        }

        public override async Task LoadDataAsync()
        {
            await LoadDataLayer(async () =>
            {
                // Without the navigation parameter the load reports failure and no policy is
                // shown.
                if (NavigationParams.TryGetValue("Insurance", out DAL_Objects.InsuranceObject insurance))
                {
                    Insurance = insurance;
                   
                    State = LoadStateEnum.Normal.ToString();

                    return true;
                }
                return false;
            });
        }
    }
}
