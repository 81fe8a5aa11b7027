/*
 * Lets the user send a written comment for a coach review handed over by the coach detail screen,
 * then navigates to the Coaches page.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using LanlaLor.DAL;
using LanlaLor.DAL.DataObjects;
using static LanlaLor.DAL.DataService;
using LanlaLor.Helpers;

namespace LanlaLor.ViewModels
{
    class CoachCommentViewModel : BaseViewModel
    {
        #region -- Public properties --

        public ICommand SendFeedbackCommand => MakeRelayCommand(SendFeedbackAction);

        public CoachStarObject Review 
        {
            get => Get<CoachStarObject>();
            set => Set(value);
        }

        #endregion

        #region -- Private helpers --

        private async Task SendFeedbackAction(object obj)
        {
            ShowLoading();
            // A missing message is sent as an empty string. Review must already have been set by
            // LoadDataAsync.
            var request = await AccountDataService.SendCoachFeedback(Review.Id, Review.Review, Review.MessageToCoach ?? "", CancellationToken);
            HideLoading();
            
            if (request.Status == RequestStatus.Ok)
            {
                // Only an Ok status navigates; on failure the user stays on this page and no
                // message is shown.
                await NavigateToAsync(PageNameEnum.Coaches, NavigationModeEnum.Detail);
            }
        }

        #endregion

        #region -- Overrides --

        public override Task LoadDataAsync()
        {
            // Review is taken from the CurrentReview parameter passed by CoachDetailViewModel;
            // without that parameter, Review stays unset.
            if (NavigationParams.TryGetValue("CurrentReview", out CoachStarObject review))
            {
                Review = review;
            }

            return Task.CompletedTask;
        }

        #endregion
    }
}
