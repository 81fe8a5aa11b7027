/*
 * Shows the partners of one school, whose id arrives as the navigation parameter "SchoolId", and
 * opens a partner's web site on request. LoadDataAsync hands its work to LoadDataLayer as a lambda
 * that reports success as a bool.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using LanlaLor.DAL;
using LanlaLor.DAL.DataObjects;
using static LanlaLor.DAL.DataService;
using Xamarin.Essentials;

namespace LanlaLor.ViewModels
{
    public class SchoolPartnersViewModel:BaseViewModel
    {
        public List<SchoolPartnerObject> SchoolPartners { get; set; }

        public ICommand OpenWebSiteCommand => MakeRelayCommand(OpenWebSiteAction);

        public override async Task LoadDataAsync()
        {
            await LoadDataLayer(async () =>
            {
                // The lambda returns false when the id is missing or not an int, or when the
                // request fails or returns no data. It returns true after a successful response,
                // having already set Normal or NoData itself.
                if (NavigationParams.TryGetValue("SchoolId", out var idObj) && idObj != null && idObj is int)
                {
                    int id = (int)idObj;
                    var schoolPartnersResult = await AccountDataService.GetSchoolPartners(id, CancellationToken);

                    if (schoolPartnersResult.Data != null && schoolPartnersResult.Status == RequestStatus.Ok)
                    {
                        // An empty partner list sets NoData and leaves SchoolPartners unchanged.
                        if (schoolPartnersResult.Data.Any())
                        {
                            SchoolPartners = schoolPartnersResult.Data.ToList();
                            State = "Normal";
                        }
                        else
                        {
                            State = "NoData";
                        }

                        return true;
                    }

                    return false;
                }

                return false;
            });
        }

        /// <summary>
        /// Only a non-blank string is opened; null, other types and whitespace are ignored.
        /// </summary>
        private async Task OpenWebSiteAction(object obj)
        {
            if (obj != null)
            {
                if (obj is string url && !string.IsNullOrWhiteSpace(url))
                {
                    await Browser.OpenAsync(url);
                }
            }
        }
    }
}
