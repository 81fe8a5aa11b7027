/*
 * Loads and shows one coach: the coach passed in as SelectedCoach, its details, its reviews newest
 * first and the current user's own rating. All loading runs through LoadDataLayer, so a failed
 * step ends in the Error state. Rating sends the chosen star count, then offers to add a comment,
 * which opens the comment page with the user's review.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using LanlaLor.DAL;
using LanlaLor.DAL.DataObjects;
using static LanlaLor.DAL.DataService;
using LanlaLor.Helpers;
using LanlaLor.Services.Localization;

namespace LanlaLor.ViewModels
{
    class CoachDetailViewModel : BaseViewModel
    {
        #region -- Public properties --

        public ICommand RateCoachCommand => MakeRelayCommand(RateCoachAction);
        public ICommand DetailCommand => MakeRelayCommand(DetailAction);

        public CoachObject CurrentCoach
        {
            get => Get<CoachObject>();
            set => Set(value);
        }

        public List<CoachStarObject> Reviews 
        {
            get => Get<List<CoachStarObject>>();
            set => Set(value);
        }

        public CoachStarObject CurrentReview
        {
            get => Get<CoachStarObject>();
            set => Set(value);
        }

        public CoachDetailObject CoachDetail
        {
            get => Get<CoachDetailObject>();
            set => Set(value);
        }

        public bool DetailInfoVisible
        {
            get => Get(false);
            set => Set(value);
        }
        #endregion

        #region -- Private helpers --

        private async Task DetailAction(object obj)
        {
            DetailInfoVisible = !DetailInfoVisible;
            await Task.CompletedTask;
        }

        private async Task RateCoachAction(object obj)
        {
            ShowLoading();
            // After a successful load CurrentReview is either the stored review or a new empty
            // one, so its star count can be sent.
            var setStarRequest = await AccountDataService.SetCoachStar(CurrentCoach.Id, CurrentReview.NumberOfStars, CancellationToken);
            HideLoading();
            
            if(setStarRequest.Status == RequestStatus.Ok)
            {
                var result = await ShowQuestion(null, Tx.T("Pages_Coach_SetCommentQuestion"), Tx.T("Dialogs_Yes"), Tx.T("Dialogs_No"));
                if (result)
                {
                    // The star request's Data is turned into text and parsed as the review id, so
                    // it must be an integer in text form. The id is set before the comment page
                    // receives the review.
                    CurrentReview.Id = int.Parse(setStarRequest.Data.ToString());
                    await NavigateToAsync(PageNameEnum.CoachComment, NavigationModeEnum.Normal, new Dictionary<string, object> { { "CurrentReview", CurrentReview } });
                }
            }
        }
        #endregion

        #region -- Overrides --

        public override async Task LoadDataAsync()
        {
            await LoadDataLayer(async () =>
            {
                // Without SelectedCoach the routine returns false, and State becomes Error.
                if (NavigationParams.TryGetValue("SelectedCoach", out CoachObject coach))
                {
                    CurrentCoach = coach;
                    // Only the first page of up to 500 reviews is requested.
                    var reviewsRequest = await AccountDataService.GetCoachReviews(CurrentCoach.Id, 1, 500, CancellationToken);
                    var detailRequest = await AccountDataService.GetCoachDetail(CurrentCoach.Id, CancellationToken);
                    // A failed detail request is tolerated: CoachDetail keeps its previous value
                    // and loading continues.
                    if (detailRequest.Status == RequestStatus.Ok && detailRequest.Data != null) 
                    {
                        CoachDetail = detailRequest.Data;
                    }

                    if (reviewsRequest.Status == RequestStatus.Ok && reviewsRequest.Data != null)
                    {
                        // Reviews are ordered newest first by creation time.
                        Reviews = reviewsRequest.Data.OrderByDescending(x => x.CreateDateTime).ToList();
                    }
                    else
                    {
                        // A failed reviews request ends the whole load in the Error state, even if
                        // the details loaded.
                        return false;
                    }

                    var currentUser = await AccountDataService.CurrentUser(CancellationToken);
                    if (currentUser.Status == RequestStatus.Ok && currentUser.Data != null)
                    {
                        var user = currentUser.Data;
                        // The user's own review is looked up by user id and coach id.
                        var reviewRequest = await AccountDataService.GetCoachReview(user.Id, CurrentCoach.Id, CancellationToken);
                        if(reviewRequest.Status == RequestStatus.Ok && reviewRequest.Data != null)
                        {
                            CurrentReview = reviewRequest.Data;
                        }
                        else if(reviewRequest.Status == RequestStatus.Ok)
                        {
                            // Ok with no data means the user has no review yet. An empty review is
                            // created so that CurrentReview is never null after a successful load.
                            CurrentReview = new CoachStarObject();
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else
                    {
                        return false;
                    }
                    // Normal must be set here, because LoadDataLayer leaves State at Loading when
                    // the routine returns true.
                    State = "Normal";
                    return true;
                }
                return false;
            });
        }
        #endregion
    }
}
