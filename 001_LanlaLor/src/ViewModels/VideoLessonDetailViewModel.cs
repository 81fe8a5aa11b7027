/*
 * Loads the detail of one video-lesson subscription, which the lessons list passes in under the
 * ActiveSubscription key. The child id from settings and the subscription's intensive and price
 * ids go to the account service, and the page builds the lesson image address from the returned
 * data.
 */
using LanlaLor.DAL;
using LanlaLor.DAL.DataObjects;
using static LanlaLor.DAL.DataService;
using LanlaLor.Helpers;
using LanlaLor.Services;
using System.Threading.Tasks;

namespace LanlaLor.ViewModels
{
    class VideoLessonDetailViewModel : BaseViewModel
    {
        public VideoLessonDetailObject VideoLessonDetail { get => Get<VideoLessonDetailObject>(); set => Set(value); }

        public string ImageUrl { get => Get<string>(); set => Set(value); }

        public override async Task LoadDataAsync()
        {
            await LoadDataLayer(async () =>
            {
                // Without that parameter nothing is requested and false is returned, as also
                // happens when the request fails or returns no data.
                if (NavigationParams.TryGetValue<ActiveSubscriptionsObject>("ActiveSubscription", out var subscription))
                {
                    var result = await AccountDataService.GetVideoLessonDetail((int)SettingsService.CurrentChildId, subscription.IntensiveId, subscription.PriceId, CancellationToken);

                    if (result.Status == RequestStatus.Ok && result.Data != null)
                    {
                        VideoLessonDetail = result.Data;

                        // The image address uses the returned detail's own child and intensive
                        // ids, not the child id from settings.
                        ImageUrl = $"https://school-portal.example/ru/student/getimageskill/{VideoLessonDetail.IntensiveModel.ChildId}?schoolTypeId=1&intensiveId={VideoLessonDetail.IntensiveModel.IntensiveId}";

                        State = PageState.Normal;

                        return true;
                    }
                }

                return false;
            });
        }
    }
}
