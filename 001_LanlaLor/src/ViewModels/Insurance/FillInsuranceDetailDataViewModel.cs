/*
 * Second step of buying insurance. It takes the InsuranceRequestDto built on the purchase form and
 * fills in the child's and client's names, email and phone from the current user's profile. The
 * user sets both birth dates here. PayCommand writes the dates into the request, asks the server
 * for a payment and opens the payment page with the result. The offer and license commands open
 * fixed links in the browser.
 */
using LanlaLor.DAL;
using LanlaLor.DAL.Enums;
using static LanlaLor.DAL.DataService;
using LanlaLor.Helpers;
using LanlaLor.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using DAL_Insurance = LanlaLor.DAL.DataServices.Remote.RequestDto.Insurance;

namespace LanlaLor.ViewModels.Insurance
{
    internal class FillInsuranceDetailDataViewModel : BaseViewModel
    {
        /// <summary>
        /// The request passed in navigation. This same instance is completed here and sent by
        /// PayAction.
        /// </summary>
        public DAL_Insurance.InsuranceRequestDto Insurance
        {
            get => Get<DAL_Insurance.InsuranceRequestDto>();
            set => Set(value);
        }

        public ICommand PayCommand => MakeRelayCommand(PayAction);
        public ICommand OpenPublicOfferCommand => MakeRelayCommand(OpenPublicOfferAction);
        public ICommand OpenLicenseCommand => MakeRelayCommand(OpenLicenseAction);

        /// <summary>
        /// Birth dates are edited as DateTime and formatted into the request only when paying.
        /// </summary>
        public DateTime ChildBirthDate
        {
            get => Get<DateTime>();
            set => Set(value);
        }
        public DateTime ClientBirthDate
        {
            get => Get<DateTime>();
            set => Set(value);
        }

        public bool PayButtonEnable
        {
            get => Get<bool>(false);
            set => Set(value);
        }

        public bool OncePolicyFieldVisible
        {
            get => Get<bool>(false);
            set => Set(value);
        }

        public bool CampPolicyFieldVisible
        {
            get => Get<bool>(false);
            set => Set(value);
        }

        private async Task OpenPublicOfferAction(object obj)
        {
            await Browser.OpenAsync(Consts.InsuranceOfferUrl);
        }
        private async Task OpenLicenseAction(object obj)
        {
            await Browser.OpenAsync(Consts.InsuranceLicenseUrl);
        }

        /// <summary>
        /// Uses the same MM.dd.yyyy format as the policy dates. On success the payment object goes
        /// to InsurancePayViewModel under "Payment"; on failure the page stays.
        /// </summary>
        private async Task PayAction(object obj)
        {
            Insurance.ChildBirthDate = ChildBirthDate.ToString("MM.dd.yyyy");
            Insurance.ClientBirthDate = ClientBirthDate.ToString("MM.dd.yyyy");
            ShowLoading();
            var result = await AccountDataService.InsurancePayment(Insurance, CancellationToken);

            HideLoading();
            if (result.Status == RequestStatus.Ok)
            {
                await NavigateToAsync(PageNameEnum.InsurancePay, NavigationModeEnum.Normal, new Dictionary<string, object>
                {
                    { "Payment", result.Data }
                }); ;
            }
        }

        public override async Task LoadDataAsync()
        {
            await LoadDataLayer(async () =>
            {
                // If the "Insurance" parameter is missing, the load reports failure.
                if (NavigationParams.TryGetValue("Insurance", out DAL_Insurance.InsuranceRequestDto insurance))
                {
                    var userDataResult = await AccountDataService.CurrentUser(CancellationToken);

                    if (userDataResult.Status == RequestStatus.Ok)
                    {
                        // Matches the profile child by the current child setting. If none matches,
                        // the child names stay null and a fixed default birth date is used.
                        var child = userDataResult.Data.Children.FirstOrDefault(x => x.Id == SettingsService.CurrentChildId);

                        ChildBirthDate = child?.Birthday ?? DateTime.Parse("01.01.2010");

                        ClientBirthDate = userDataResult.Data.Birthday ?? DateTime.Parse("01.01.2000");

                        insurance.ChildFirstname = child?.FirstName;
                        insurance.ChildLastname = child?.LastName;
                        insurance.ChildSecondname = child?.Patronymic;
                        insurance.ClientFirstName = userDataResult.Data.FirstName;
                        insurance.ClientLastName = userDataResult.Data.LastName;
                        insurance.ClientSecondName = userDataResult.Data.MiddleName;
                        insurance.Email = userDataResult.Data.Email;
                        // The phone comes from the stored login, not from the profile.
                        insurance.Phone = SettingsService.Login;
                    }

                    // Stored even when the profile request failed, so the page still opens with
                    // only the policy fields filled.
                    Insurance = insurance;

                    // The once and camp periods each show their extra field; any other value shows
                    // neither.
                    if (Insurance.InsurancePeriod == (int)InsurancePeriodEnum.Once) //1 день 30 дней
                    {
                        OncePolicyFieldVisible = true;
                    }
                    else if (Insurance.InsurancePeriod == (int)InsurancePeriodEnum.Camp) //Лагери 90 днів
                    {
                        CampPolicyFieldVisible = true;
                    }

                    State = LoadStateEnum.Normal.ToString();

                    return true;
                }
                return false;
            });
        }
    }
}
