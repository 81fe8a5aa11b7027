/*
 * Gets a payment page address for a meeting ticket and watches the embedded browser to tell when
 * payment finishes. LoadDataAsync reads a MeetingObject from the "MeetingTicket" navigation
 * parameter. It requests pay details with the meeting date id, the date-to-child link id, the
 * current child id and the ticket category, then exposes the returned shop URL as PayUrl.
 * NavigatedCommand receives each browser navigation. Once a URL containing "Success" is reached,
 * it moves to the personal card page.
 */
using LanlaLor.DAL;
using LanlaLor.DAL.DataObjects.Meeting;
using static LanlaLor.DAL.DataService;
using LanlaLor.Services;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Windows.Input;
using LanlaLor.Helpers;

namespace LanlaLor.ViewModels.Meeting
{
   class MeetingTicketPayViewModel : BaseViewModel
    {
        public ICommand NavigatedCommand => MakeRelayCommand(NavigatedAction);
        public string PayUrl { get => Get<string>(); set => Set(value); }

        private async Task NavigatedAction(object o)
        {
            // The command parameter must be a WebNavigationEventArgs, and any other type makes
            // this cast throw. The Contains check is ordinal and case-sensitive, so "…/success"
            // would not match while "…/Success?x=1" would.
            if (((WebNavigationEventArgs)o).Url.Contains("Success"))
            {
                await NavigateToAsync(PageNameEnum.PersonalCard,
                                NavigationModeEnum.Detail);
            }
        }
        public override async Task LoadDataAsync()
        {
            await LoadDataLayer(async () =>
            {
                // With no "MeetingTicket" parameter of the expected type, no request is made and
                // the load reports failure.
                if(NavigationParams.TryGetValue<MeetingObject>("MeetingTicket", out var meeting))
                {
                    var result = await AccountDataService.MeetingTicketPayDetail(meeting.MeetingDateId, 
                                                                                    meeting.MeetingDateToChildId,
                                                                                    (int)SettingsService.CurrentChildId,
                                                                                    meeting.TicketСategoryId,
                                                                                    CancellationToken);
                    if(result.Status == RequestStatus.Ok &&
                        result.Data != null)
                    {
                        // PayUrl changes only on an Ok response with data, so a failed request
                        // leaves it unset.
                        PayUrl = result.Data.ShopUrl;
                        State = "Normal";
                        return true;
                    }
                }
                return false;
                
            });
        }
    }
}
