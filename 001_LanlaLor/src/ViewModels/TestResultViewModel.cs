/*
 * Shows the outcome of a submitted test. It takes the send result that TestViewModel.SendAction
 * passes under the key Result, fetches the attempt result by its AttemptId and exposes it as
 * TestAttemptResult; BackCommand returns to the education materials page.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using LanlaLor.DAL;
using LanlaLor.DAL.DataObjects;
using static LanlaLor.DAL.DataService;
using LanlaLor.Helpers;

namespace LanlaLor.ViewModels
{
    class TestResultViewModel: BaseViewModel
    {
        #region -- Public properties --

        public ICommand BackCommand => MakeRelayCommand(BackAction);

        public TestAttemptResultObject TestAttemptResult
        {
            get => Get<TestAttemptResultObject>();
            set => Set(value);
        }

        #endregion

        #region -- Private helpers --

        private async Task BackAction(object obj)
        {
            await NavigateToAsync(PageNameEnum.EducationMaterials, NavigationModeEnum.Detail);
        }

        #endregion

        #region -- Overrides --

        public override async Task LoadDataAsync()
        {
            await LoadDataLayer(async () =>
            {
                // A missing Result parameter, a non-Ok status or null data returns false, which
                // reports the load as failed to LoadDataLayer, and TestAttemptResult then stays
                // unset.
                if (NavigationParams.TryGetValue("Result", out SendTestResultObject value))
                {
                    var requestResult = await AccountDataService.GetTestAttemptResult(value.AttemptId, CancellationToken);

                    if (requestResult.Status == RequestStatus.Ok && requestResult.Data != null)
                    {
                        TestAttemptResult = requestResult.Data;

                        State = LayoutState.Normal;
                        return true;
                    }
                }

                return false;
            });
        }

        #endregion
    }
}
