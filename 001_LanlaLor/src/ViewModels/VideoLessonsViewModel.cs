/*
 * Lists every active subscription of the current child across all intensives and opens the detail
 * page for the one the user picks. LoadDataAsync fetches the lessons and flattens each intensive's
 * subscriptions into one list. The selection command passes the chosen subscription to the detail
 * page under the ActiveSubscription key, which that page reads back.
 */
using LanlaLor.DAL;
using LanlaLor.DAL.DataObjects;
using static LanlaLor.DAL.DataService;
using LanlaLor.Helpers;
using LanlaLor.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace LanlaLor.ViewModels
{
    class VideoLessonsViewModel : BaseViewModel
    {
        public ICommand SelectedActiveSubscriptionCommand => MakeRelayCommand(SelectedActiveSubscriptionAction);
        public VideoLessonsObject VideoLessons { get => Get<VideoLessonsObject>(); set => Set(value); }

        public List<ActiveSubscriptionsObject> AllActiveSubscriptions { get => Get<List<ActiveSubscriptionsObject>>(); set => Set(value); }

        async Task SelectedActiveSubscriptionAction(object obj)
        {
            // Any parameter that is not a subscription object is ignored.
            if (obj is ActiveSubscriptionsObject subscription)
            {
                await NavigateToAsync(PageNameEnum.VideoLessonDetail, NavigationModeEnum.Normal, new Dictionary<string, object>() { { "ActiveSubscription", subscription } });
            }
        }

        public override async Task LoadDataAsync()
        {
            await LoadDataLayer(async () =>
            {
                var result = await AccountDataService.GetVideoLessons((int)SettingsService.CurrentChildId, CancellationToken);

                if (result.Status == RequestStatus.Ok && result.Data != null)
                {
                    // When no intensive has an active subscription the page shows its empty state;
                    // this still counts as a successful load, so true is returned.
                    if (!result.Data.ClientIntensives.Any(x => x.ActiveSubscriptions.Any()))
                    {
                        State = PageState.NoData;

                        return true;
                    }

                    VideoLessons = result.Data;
                    var allActiveSubscriptions = new List<ActiveSubscriptionsObject>();
                    // Subscriptions are appended intensive by intensive, so each intensive's items
                    // stay together in the flat list.
                    VideoLessons.ClientIntensives.ForEach(x => allActiveSubscriptions.AddRange(x.ActiveSubscriptions));

                    AllActiveSubscriptions = allActiveSubscriptions;
                    State = PageState.Normal;

                    return true;
                }

                // Reached when the request fails or returns no data; State is left for
                // LoadDataLayer to handle.
                return false;
            });
        }
    }
}
