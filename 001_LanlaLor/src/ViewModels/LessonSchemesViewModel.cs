/*
 * Fetches the lesson plans of the child stored in SettingsService.CurrentChildId and exposes them
 * as a list. Selecting a plan navigates to the lesson scheme page and passes the plan under
 * "LessonPlanObject". LessonSchemeViewModel reads that key and shows the plan without a second
 * request.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using LanlaLor.DAL;
using LanlaLor.DAL.DataObjects;
using LanlaLor.Helpers;
using LanlaLor.Services;

namespace LanlaLor.ViewModels
{
    class LessonSchemesViewModel : BaseViewModel
    {
        public ICommand SelectLessonSchemeCommand => MakeRelayCommand(SelectLessonSchemeAction);

        public List<LessonPlanObject> LessonPlans
        {
            get => Get<List<LessonPlanObject>>();
            set => Set(value);
        }

        private async Task SelectLessonSchemeAction(object obj)
        {
            // Command arguments that are not a LessonPlanObject are ignored, so nothing navigates.
            if (obj is LessonPlanObject lessonObject)
                await NavigateToAsync(PageNameEnum.LessonScheme, parameters: new Dictionary<string, object>
                { {"LessonPlanObject", lessonObject}
                });
        }

        public override async Task LoadDataAsync()
        {
            State = Consts.Loading;

            if (!InternetConnectionStatus)
            {
                State = Consts.InternetConnectionError;
                return;
            }

            var request = await DataService.AccountDataService.GetLessonPlans(SettingsService.CurrentChildId, CancellationToken);

            // An Ok status with a non-empty list gives Normal. Ok with an empty list gives NoData.
            // Any other status, or null data, falls through to Error with LessonPlans left
            // unchanged.
            if (request.Status == RequestStatus.Ok && request.Data != null)
            {
                if (request.Data.Any())
                {
                    LessonPlans = request.Data.ToList();
                    State = Consts.Normal;
                    return;
                }

                State = Consts.NoData;
                return;
            }

            State = Consts.Error;
        }
    }
}
