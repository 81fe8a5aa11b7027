/*
 * Loads the selected child's information with its schools and turns user taps into external
 * actions: browser pages, email, phone calls, a route in an external app, a PDF viewer and the
 * school partners page. LoadDataAsync sets State from connectivity and the service response, and
 * CurrentChild holds the data the page binds to. The commands receive their arguments from
 * bindings as plain objects, so each action checks or converts the type it needs before acting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using LanlaLor.DAL;
using LanlaLor.DAL.DataObjects;
using static LanlaLor.DAL.DataService;
using LanlaLor.Helpers;
using Xamarin.Essentials;

namespace LanlaLor.ViewModels
{
    internal class SchoolInfoViewModel : BaseViewModel
    {
        public ICommand YandexTaxiCommand => MakeRelayCommand(YandexTaxiAction);

        public ICommand CallCommand => MakeRelayCommand(CallAction);

        public ICommand EmailCommand => MakeRelayCommand(EmailAction);

        public ICommand OpenUrlCommand => MakeRelayCommand(OpenUrlAction);

        public ICommand OpenSchoolWebSiteCommand => MakeRelayCommand(OpenSchoolWebSiteAction);

        public ICommand OpenSchoolOfertContractCommand => MakeRelayCommand(OpenSchoolOfertContractAction);

        public ICommand OpenSchoolPartnersCommand => MakeRelayCommand(OpenSchoolPartnersAction);

        public ChildObject CurrentChild
        {
            get => Get<ChildObject>();
            set => Set(value);
        }

        public override async Task LoadDataAsync()
        {
            State = "Loading";
           
            // Offline there is no cache to fall back on, so the page goes straight to the
            // connection error state.
            if (!InternetConnectionStatus)
            {
                State = "InternetConnectionError";
            }
            else
            {
                var response = await AccountDataService.GetChildInfo(Services.SettingsService.CurrentChildId, CancellationToken);

                if (response.Status == RequestStatus.Ok && response.Data != null)
                {
                    // CurrentChild is set even when the child has no schools, so child data can
                    // still be bound while the page shows NoData.
                    CurrentChild = response.Data;
                    if (response.Data.Schools.Any())
                    {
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
        }
        
        /// <summary>
        /// Only a DocObject opens the PDF viewer; its Url and dated display name go under "PdfLink"
        /// and "Name".
        /// </summary>
        private async Task OpenSchoolOfertContractAction(object obj)
        {
            var doc = obj as DocObject;
            if (doc != null)
            {
                await NavigateToAsync(PageNameEnum.PdfViewer, NavigationModeEnum.Normal, new Dictionary<string, object>
                {
                    { "PdfLink", doc.Url},
                    { "Name", doc.DisplayNameWithDate}
                });
            }
        }

        
        /// <summary>
        /// Needs a boxed int school id; it is passed as "SchoolId", the key and type
        /// SchoolPartnersViewModel checks for before loading.
        /// </summary>
        private async Task OpenSchoolPartnersAction(object o)
        {
            if (o is int)
            {
                var id = (int)o;
                await NavigateToAsync(PageNameEnum.SchoolPartners, NavigationModeEnum.Normal, new Dictionary<string, object>
                {
                    { "SchoolId", id }
                });
            }
        }

        private async Task OpenSchoolWebSiteAction(object obj)
        {
            await Browser.OpenAsync("https://pelvebex.example/");
        }

        /// <summary>
        /// The argument's string must form an absolute URI, otherwise the Uri constructor throws.
        /// </summary>
        private async Task OpenUrlAction(object obj)
        {
            await Browser.OpenAsync(new Uri(obj.ToString()));
        }

        /// <summary>
        /// When the device cannot send email the tap does nothing; either way a finished task is
        /// returned.
        /// </summary>
        private Task EmailAction(object obj)
        {
            var emailMessenger = Plugin.Messaging.CrossMessaging.Current.EmailMessenger;
            if (emailMessenger.CanSendEmail)
            {
                emailMessenger.SendEmail(obj.ToString());
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// Same pattern as email: the dial happens only when the device reports it can call.
        /// </summary>
        private Task CallAction(object obj)
        {
            var phoneCallTask = Plugin.Messaging.CrossMessaging.Current.PhoneDialer;
            if (phoneCallTask.CanMakePhoneCall)
            {
                phoneCallTask.MakePhoneCall(obj.ToString());
            }

            return Task.CompletedTask;
        }

        private async Task YandexTaxiAction(object obj)
        {
            var school = obj as SchoolObject;
            if (school != null)
            {
                // Forces "." as decimal separator so coordinates stay valid in the query string
                // whatever the culture, e.g. 55,75 under a comma culture becomes 55.75. A null Lat
                // or Lon gives an empty parameter value.
                var numberFormatInfo = new System.Globalization.NumberFormatInfo {NumberDecimalSeparator = "."};
                var coordinatesLon = school.Lon?.ToString(numberFormatInfo);
                var coordinatesLat = school.Lat?.ToString(numberFormatInfo);
                await Browser.OpenAsync(new Uri($"https://3.redirect.appmetrica.yandex.com/route?end-lat={coordinatesLat}&end-lon={coordinatesLon}&ref=YOUR_REF_ID&appmetrica_tracking_id=YOUR_APPMETRICA_TRACKING_ID"));
            }
        }
    }
}
