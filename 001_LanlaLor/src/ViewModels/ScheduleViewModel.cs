/*
 * Shows one week of a child's lessons and lets the user step a week back or forward, open a
 * lesson's scheme page or raise a popup for it. Every load or week change goes through
 * CreateWeekPlan, which rebuilds the date header, then either fetches the week from the account
 * service or, when offline, reads the lesson list cached in settings. CurrentDateTime is the
 * shared anchor: the step commands move it first and only then call CreateWeekPlan, so the header
 * and the requested range always describe the same week. State strings tell the page which layout
 * to show.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using LanlaLor.DAL;
using LanlaLor.DAL.DataObjects;
using LanlaLor.Helpers;
using LanlaLor.UI.Pages;
using FluentDateTime;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace LanlaLor.ViewModels
{
    internal class ScheduleViewModel:BaseViewModel
    {
        public ICommand StepLeftCommand => MakeRelayCommand(StepLeftAction);
        public ICommand StepRightCommand => MakeRelayCommand(StepRightAction);

        public ICommand OpenSchemeCommand => MakeRelayCommand(OpenSchemeAction);

        public ICommand RaisePopupCommand => MakeRelayCommand(RaisePopupAction);

        public ICommand ResetTooltipCommand => MakeRelayCommand(ResetTooltipAction);

        public List<LessonObject> Lessons
        {
            get => Get<List<LessonObject>>();
            set => Set(value);
        }

        public string CurrentDateTimeString
        {
            get => Get<string>();
            set => Set(value);
        }

        public bool IsSheduleTextWhite
        {
            get => Get<bool>();
            set => Set(value);
        }

        public DateTime CurrentDateTime
        {
            get => Get<DateTime>(DateTime.Now);
            set => Set(value);
        }

        public LessonObject SelectedLesson
        {
            get => Get<LessonObject>();
            set => Set(value);
        }

        public bool IsOpened
        {
            get => Get<bool>();
            set => Set(value);
        }

        /// <summary>
        /// Only a LessonObject argument navigates; anything else is ignored. Tooltips are reset
        /// before the scheme page is requested, and the lesson goes to the page under the key
        /// "Lesson".
        /// </summary>
        private async Task OpenSchemeAction(object o)
        {
                var lesson = o as LessonObject;
                if (lesson != null)
                {
                    await Task.WhenAny(ResetTooltipAction(),NavigateToAsync(PageNameEnum.LessonScheme, NavigationModeEnum.Normal, new Dictionary<string, object>
                    {
                        { "Lesson", lesson }
                    }));
                }
        }

        /// <summary>
        /// Moves the anchor seven days back and reloads, e.g. Wednesday the 10th becomes Wednesday
        /// the 3rd, and the header and request range follow that earlier week.
        /// </summary>
        private async Task StepLeftAction(object obj)
        {
            CurrentDateTime = CurrentDateTime.WeekEarlier();
            await CreateWeekPlan();
        }

        private async Task StepRightAction(object obj)
        {
            CurrentDateTime = CurrentDateTime.WeekAfter();
            await CreateWeekPlan();
        }

        /// <summary>
        /// Turns HasTooltip off and then on again on every lesson, so each ends with HasTooltip
        /// true; an empty list is left alone. It runs synchronously and returns an already finished
        /// task.
        /// </summary>
        private Task ResetTooltipAction()
        {
            if (Lessons.Any())
            {
                Lessons.ForEach(l => { l.HasTooltip = false; });
                Lessons.ForEach(l => { l.HasTooltip = true; });
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// The argument is cast with as, so a non-lesson reaches the popup page as null.
        /// </summary>
        private async Task RaisePopupAction(object obj)
        {
            var lesson = obj as LessonObject;
            await Task.WhenAny(ResetTooltipAction(),PopupNavigation.Instance.PushAsync(new ScheduleConspectPopupPage(lesson)));
        }

        private async Task CreateWeekPlan()
        {
            // Header text is the first and last day of the anchor's week in the app's current
            // culture, e.g. "03 March - 09 March".
            CurrentDateTimeString = $"{CurrentDateTime.FirstDayOfWeek().ToString("dd MMMM", App.CurrentApp.CurrentCulture)} - " +
                                    $"{CurrentDateTime.LastDayOfWeek().ToString("dd MMMM", App.CurrentApp.CurrentCulture)}";

            // The range covers whole days, from the start of the week's first day to the end of
            // its last day.
            var dateTimeFrom = CurrentDateTime.FirstDayOfWeek().BeginningOfDay();
            var dateTimeTo = CurrentDateTime.LastDayOfWeek().EndOfDay();

            if (!InternetConnectionStatus)
            {
                // Offline, the cache holds whatever list was last stored by a successful online
                // load, so it may belong to another week than the one in the header. With no cache
                // at all the page shows the connection error state.
                if (!string.IsNullOrWhiteSpace(Services.SettingsService.LessonsJson))
                {
                    Lessons = JsonConvert.DeserializeObject<IEnumerable<LessonObject>>(Services.SettingsService.LessonsJson)
                        ?.OrderBy(l => l.DateTime)
                        .ToList();
                    State = "Normal";
                }
                else
                {
                    State = "InternetConnectionError";
                }
            }
            else
            {
                ShowLoading();
                var response = await DAL.DataService.AccountDataService.Lessons(Services.SettingsService.CurrentChildId,
                dateTimeFrom,
                dateTimeTo, Language,  CancellationToken);

                HideLoading();
                if (response.Status == RequestStatus.Ok && response.Data!=null)
                {
                    // Caches the raw response before sorting, so later offline loads can show
                    // these lessons.
                    Services.SettingsService.LessonsJson = JsonConvert.SerializeObject(response.Data);

                    Lessons = response.Data.OrderBy(l => l.DateTime).ToList();

                    State = "Normal";
                }
                else
                {
                    // On failure or empty data Lessons keeps its previous value; only State
                    // changes.
                    State = "Error";
                }
            }
        }

        public override async Task LoadDataAsync()
        {
            // Shows the loading state and waits 250 ms before building the week for the current
            // anchor.
            State = "Loading";
            await Task.Delay(250);
            await CreateWeekPlan();
        }
    }
}
