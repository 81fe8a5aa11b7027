/*
 * Loads one meeting for the current child and lets the user confirm signing up for it.
 * LoadDataAsync reads the "Id" navigation parameter, fetches the meeting and stores it in Meeting.
 * ConfirmAction later sends that meeting's Id, so it depends on the load having succeeded first. A
 * successful sign-up moves to the schedule page, and the loading indicator is hidden whatever the
 * outcome.
 */
using LanlaLor.DAL;
using LanlaLor.DAL.DataObjects.Meeting;
using static LanlaLor.DAL.DataService;
using LanlaLor.Services;
using LanlaLor.Helpers;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Net;

namespace LanlaLor.ViewModels.Meeting
{
    class MeetingSignUpViewModel : BaseViewModel
    {
        public ICommand ConfirmCommand => MakeRelayCommand(ConfirmAction);
        public MeetingObject Meeting { get => Get<MeetingObject>(); set => Set(value); }

        private async Task ConfirmAction(object obj)
        {
            ShowLoading();
            // Meeting must already be set by LoadDataAsync. The child id is read from settings and
            // cast to int.
            var result = await AccountDataService.SignUpMeeting(Meeting.Id, (int)SettingsService.CurrentChildId, CancellationToken);
            if (result.Status == RequestStatus.Ok)
            {
                // Navigation happens only on an Ok status; on any other status the user stays on
                // this page.
                await NavigateToAsync(PageNameEnum.Schedule, NavigationModeEnum.Detail, null, null, 1);
            }
            HideLoading();
        }


        public override async Task LoadDataAsync()
        {
            await LoadDataLayer(async () =>
            {
                // Returning false covers a missing or non-int "Id" as well as a failed or empty
                // response.
                if (NavigationParams.TryGetValue<int>("Id", out var id))
                {
                    var result = await AccountDataService.GetMeeting(id, (int)SettingsService.CurrentChildId, CancellationToken);
                    if(result.Status == RequestStatus.Ok && result.Data != null)
                    {
                        Meeting = result.Data;
                        State = "Normal";
                        return true;
                    }
                }
                return false;
            });
        }
    }
}
