/*
 * Loads the list of partner school types, showing "NoData" when the list is empty and "Error" when
 * the request fails. One command opens a type's website. Another opens the PartnerSchool page,
 * passing the type under the "PartnerSchool" key that PartnerSchoolViewModel reads.
 */
using System;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using LanlaLor.DAL;
using LanlaLor.DAL.DataObjects;
using static LanlaLor.DAL.DataService;
using LanlaLor.Helpers;
using Xamarin.Essentials;

namespace LanlaLor.ViewModels
{
    class PartnerSchoolsViewModel : BaseViewModel
    {
        #region Commands

        public ICommand OpenWebSiteCommand => MakeRelayCommand(OpenWebSiteAction);

        public ICommand OpenPartnerSchoolCommand => MakeRelayCommand(OpenPartnerSchoolAction);

        #endregion

        #region Properties

        public PartnerSchoolsObject PartnerSchools { get => Get<PartnerSchoolsObject>(); set => Set(value); }

        #endregion

        #region Command Actions

        private async Task OpenWebSiteAction(object obj)
        {
            if(obj is SchoolTypeObject schoolType)
            {
                await Launcher.OpenAsync(schoolType.SiteAddress.Contains("http") ? schoolType.SiteAddress : "https://" + schoolType.SiteAddress);
            }
        }

        private async Task OpenPartnerSchoolAction(object obj)
        {
            if (obj is SchoolTypeObject schoolType)
            {
                await NavigateToAsync(PageNameEnum.PartnerSchool, parameters: new System.Collections.Generic.Dictionary<string, object>() { ["PartnerSchool"] = schoolType });
            }
        }

        #endregion

        #region Methods

        public override async Task LoadDataAsync()
        {
            State = "Loading";
            if (!InternetConnectionStatus)
            {
                State = "InternetConnectionError";
                return;
            }

            // The request is not tied to the view model's cancellation token.
            var partnerSchools = await AccountDataService.GetSchoolTypes(CancellationToken.None);
            if (partnerSchools.Status == RequestStatus.Ok && partnerSchools.Data != null)
            {
                // Any() requires SchoolTypes itself to be non-null. An empty list leads to
                // "NoData" rather than "Error", and PartnerSchools keeps its old value.
                if (partnerSchools.Data.SchoolTypes.Any())
                {
                    this.PartnerSchools = partnerSchools.Data;
                    State = "Normal";
                }
                else
                {
                    State = "NoData";
                }                
            }
            else
            {
                State = "Error";
            }
        }
        #endregion
    }
}
