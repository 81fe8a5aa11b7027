/*
 * Shows the current child's upcoming and past meetings and loads further past meetings as the list
 * scrolls. LoadDataAsync requests page 1 of up to 30 upcoming meetings, then page 1 of up to 10
 * past meetings, passing true as the last argument. Only the upcoming result decides success.
 * PastMeetingsItemAppearingAction fetches the next 10-item past page and appends it, with IsBusy
 * blocking overlapping requests. An empty or failed page switches ItemsThreshold to -1. The
 * sign-up and ticket commands navigate with the meeting's MeetingDateId under "Id", and selecting
 * an item toggles its expansion.
 */
using DynamicData;
using LanlaLor.DAL;
using LanlaLor.DAL.DataObjects.Meeting;
using static LanlaLor.DAL.DataService;
using LanlaLor.Helpers;
using LanlaLor.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace LanlaLor.ViewModels.Meeting
{
    class MeetingsViewModel : BaseViewModel
    {
        /// <summary>
        /// Starts at 1 to match the first past page LoadDataAsync fetches, so the first scroll
        /// request asks for page 2.
        /// </summary>
        public int PastMeetingsPage { get; set; } = 1;
        public ICommand MeetingSignUpCommand => MakeRelayCommand(MeetingSignUpAction);
        public ICommand MeetingTicketCommand => MakeRelayCommand(MeetingTicketAction);
        public ICommand ItemSelectedCommand => MakeRelayCommand(ItemSelectedAction);

        public ICommand PastMeetingsItemAppearingCommand => MakeRelayCommand(PastMeetingsItemAppearingAction);
        /// <summary>
        /// Stays 0 until a page request fails or comes back empty. It then becomes -1, and nothing
        /// in this class sets it back.
        /// </summary>
        public int ItemsThreshold { get => Get(0); set => Set(value); }
        /// <summary>
        /// Plain property with no change notification; it serves only as the re-entrancy flag for
        /// paging.
        /// </summary>
        public bool IsBusy { get; set; }

        public ObservableCollection<EventObject> FutureMeetings { get => Get<ObservableCollection<EventObject>>(); set => Set(value); }
        public ObservableCollection<EventObject> PastMeetings { get => Get<ObservableCollection<EventObject>>(); set => Set(value); }

        public MeetingsObject EventMeetings { get => Get<MeetingsObject>(); set => Set(value); }

        /// <summary>
        /// Parameters that are not an EventObject are ignored, and no navigation happens.
        /// </summary>
        private async Task MeetingSignUpAction(object obj)
        {
            var meeting = obj as EventObject;
            if (meeting != null)
            {
                await NavigateToAsync(PageNameEnum.MeetingSignUp, NavigationModeEnum.Normal,
                   new System.Collections.Generic.Dictionary<string, object>
                   {   { "Id", meeting.MeetingDateId }
                });
            }
        }
        private async Task MeetingTicketAction(object obj)
        {
            var meeting = obj as EventObject;
            if (meeting != null)
            {
                await NavigateToAsync(PageNameEnum.MeetingTicket,
                    NavigationModeEnum.Normal,
                new System.Collections.Generic.Dictionary<string, object>
                {   { "Id", meeting.MeetingDateId }
                });
            }
        }

        private async Task PastMeetingsItemAppearingAction(object obj)
        {

            // A second trigger while a page is loading returns at once, so the page counter is not
            // advanced twice.
            if (IsBusy) return;
            IsBusy = true;
            ShowLoading();


            // The counter is incremented before the call, even if the call fails. From 1, the
            // request is for page 2, and a failure leaves the counter at 2 with ItemsThreshold at
            // -1.
            var pastMeetingsResult =
                await AccountDataService.GetMeetings((int)SettingsService.CurrentChildId, CancellationToken, ++PastMeetingsPage, 10, true);

            if (pastMeetingsResult.Status == RequestStatus.Ok && pastMeetingsResult.Data != null &&
                    pastMeetingsResult.Data.Meetings.Any())
            {

                // Appends to the existing collection, which is only created when LoadDataAsync
                // succeeded.
                PastMeetings.AddRange(pastMeetingsResult.Data.Meetings);
            }
            else
                ItemsThreshold = -1;

            HideLoading();
            IsBusy = false;
        }

        public override async Task LoadDataAsync()
        {
            await LoadDataLayer(async () =>
            {

                // The two requests run one after the other, so the past list is fetched even when
                // the upcoming request has already failed.
                var futureMeetings =
                    await AccountDataService.GetMeetings((int)SettingsService.CurrentChildId, CancellationToken, 1, 30);

                var pastMeeting =
                    await AccountDataService.GetMeetings((int)SettingsService.CurrentChildId, CancellationToken, 1, 10, true);
                if (futureMeetings.Status == RequestStatus.Ok && futureMeetings.Data != null )
                {
                    EventMeetings = futureMeetings.Data;
                    FutureMeetings = new ObservableCollection<EventObject>(futureMeetings.Data.Meetings);
                    // The past-meetings result is used only after the upcoming-meetings check; if
                    // it failed or has no Data, the past list starts empty.
                    PastMeetings = new ObservableCollection<EventObject>(
                        pastMeeting.Status == RequestStatus.Ok && pastMeeting.Data != null
                            ? pastMeeting.Data.Meetings
                            : Enumerable.Empty<EventObject>());
                    // Records the server's total count of upcoming meetings, not just the up to 30
                    // loaded here.
                    SettingsService.LastMeetingCount = futureMeetings.Data.Pagination.TotalItemCount;
                    State = "Normal";
                    return true;
                }
                // Any failure of the upcoming request fails the load, whatever the past request
                // returned.
                return false;
            });
        }

        /// <summary>
        /// Flips IsExpanded on the tapped meeting; other parameter types are ignored.
        /// </summary>
        Task ItemSelectedAction(object obj)
        {
            var args = obj as EventObject;
            if (args == null) return Task.CompletedTask;
            if (args is EventObject eventObject)
                eventObject.IsExpanded = !eventObject.IsExpanded;
            return Task.CompletedTask;
        }
    }
}
