/*
 * Loads one lesson plan for display and reports progress through State. The plan either comes
 * ready-made as a "LessonPlanObject" navigation parameter, which is what the lesson schemes list
 * passes, or is fetched by the id of a "Lesson" parameter.
 */
using System.Threading.Tasks;
using LanlaLor.DAL;
using LanlaLor.DAL.DataObjects;
using LanlaLor.Helpers;

namespace LanlaLor.ViewModels
{
    class LessonSchemeViewModel : BaseViewModel
    {
        public LessonPlanObject LessonPlan
        {
            get => Get<LessonPlanObject>();
            set => Set(value);
        }
        
        public override async Task LoadDataAsync()
        {
            State = Consts.Loading;

            // The connection check runs first, so even a plan passed in directly is not shown
            // while offline.
            if (!InternetConnectionStatus) {
                State = Consts.InternetConnectionError;
                return;
            }

            // A plan handed over by navigation is used as is, with no request.
            if (NavigationParams.TryGetValue("LessonPlanObject", out LessonPlanObject lesson))
            {
                LessonPlan = lesson;
                State = Consts.Normal;
                return;
            }

            if (NavigationParams.TryGetValue("Lesson", out LessonObject l))
            {
                var request = await DataService.AccountDataService.GetLessonPlan(l.Id, CancellationToken);

                // A failed or empty fetch still ends in Normal with LessonPlan unset; only the
                // absence of both parameters leads to Error.
                if (request.Status == RequestStatus.Ok && request.Data != null)
                {
                    LessonPlan = request.Data;
                }

                State = Consts.Normal;
                return;
            }

            State = Consts.Error;
        }
    }
}
