/*
 * Backs the slide-out menu: it loads the signed-in user and the selected child, shows or hides
 * menu items through flags, and keeps badge counts current. LoadDataAsync picks the current child
 * and filters the children list. It then starts a polling loop through InvokeCountUpdate, which
 * fetches the counts again every five minutes. The chosen child id is shared with other screens
 * through SettingsService. Event-bus messages re-read that id, or restart the loop when the
 * language changes, and each restart cancels the previous loop's token so the older loop stops at
 * its next delay.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using LanlaLor.DAL;
using LanlaLor.DAL.DataObjects;
using static LanlaLor.DAL.DataService;
using LanlaLor.Helpers;
using LanlaLor.Services;
using System.Windows.Input;
using System;
using Xamarin.Forms;
using Xamarin.Essentials;

namespace LanlaLor.ViewModels
{
    internal class SlideMenuViewModel : BaseViewModel
    {
        #region Commands

        /// <summary>
        /// Expression-bodied, so every read of the property calls MakeRelayCommand again; the
        /// parameter is a page name or one of the two special strings handled in NavigateAction.
        /// </summary>
        public ICommand NavigateCommand => MakeRelayCommand(NavigateAction);

        public ICommand ChildrenChangeCommand => MakeRelayCommand(ChildrenChangeAction);

        #endregion

        #region Constructors

        public SlideMenuViewModel()
        {
            SubscribeEvents();

            // Holds every PageNameEnum member so NavigateAction can turn a command parameter
            // string back into a page by comparing member names.
            NavigationPagesList = Enum.GetValues(typeof(PageNameEnum)).Cast<PageNameEnum>().ToList();
        }

        #endregion

        #region Private Methods


        /// <summary>
        /// Called from LoadDataAsync after a successful user load; switches these two items on for
        /// every user, unlike StoreVisible, which follows the user's own flag.
        /// </summary>
        private void AppSpecifications()
        {
            NoReadSlidesVisible = true;
            InsuranceVisible = true;
        }

        private void SubscribeEvents()
        {
            EventBus.Subscribe(this, Consts.ChangeData, () =>
            {
                // If Children has no entry with the stored id, FirstOrDefault yields null and the
                // CurrentChild setter ignores it, so the previous child stays selected.
                CurrentChild = Children.FirstOrDefault(x => x.Id == SettingsService.CurrentChildId);
            });

            EventBus.Subscribe(this, Consts.UpdateSlideMenuForLanguage, async () =>
            {
                // Refreshes the Russian-only flag and then restarts polling, which fetches the
                // counts again right away.
                SetOnlyForRuLanguage();
                await InvokeCountUpdate();
            });
        }

        #endregion

        #region Properties

        /// <summary>
        /// Owns the running polling loop; each InvokeCountUpdate call cancels it, disposes it and
        /// replaces it.
        /// </summary>
        private CancellationTokenSource timerCancellationTokenSource;

        private List<PageNameEnum> NavigationPagesList { get; set; }

        public bool NormativesVisible
        {
            get => Get(true);
            set => Set(value);
        }

        public bool IsSchoolInfoVisible { get => Get(true); set => Set(value); }

        public bool IsPartnerSchoolsVisible { get => Get(true); set => Set(value); }

        public bool IsTeachers { get => Get(false); set => Set(value); }

        public bool InsuranceVisible { get => Get(false); set => Set(value); }

        public bool IsLessonSchemesVisible { get => Get(true); set => Set(value); }

        public bool IsStudentQrCardsVisible { get => Get(true); set => Set(value); }

        public UserObject CurrentUser
        {
            get => Get<UserObject>();
            set => Set(value);
        }

        public int NoReadSlidesCount { get => Get(0); set => Set(value); }

        public bool OnlyForRuLanguage { get => Get(true); set => Set(value); }

        public bool NoReadSlidesVisible { get => Get(false); set => Set(value); }

        public bool StoreVisible { get => Get(false); set => Set(value); }

        public int NotDoneHomeworkCount { get => Get(0); set => Set(value); }

        public int MeetingCount { get => Get(0); set => Set(value); }

        public bool SelectionVisible { get => Get(false); set => Set(value); }

        public bool IsSelectionOpened { get => Get(false); set => Set(value); }
        public bool IsNewsBadgeVisible { get => Get(false); set => Set(value); }
        public bool IsVideoLessonsVisible { get => Get(true); set => Set(value); }

        public bool GreenZoneVisible
        {
            get => Get(false);
            set => Set(value);
        }

        public string ThumbnailUrl
        {
            get => Get<string>();
            set => Set(value);
        }

        public Color GreenZoneColor
        {
            get => Get(Color.FromHex("#d6ffd7"));
            set => Set(value);
        }

        public string CurrentVersion => Get(VersionTracking.CurrentVersion);

        public ChildObject CurrentChild
        {
            get => Get<ChildObject>();
            set
            {
                // A null value is dropped without any change notification, so the last child stays
                // selected; a non-null one also broadcasts UpdateThumbnail with
                // Consts.ChildThumbnail formatted with the child's Id.
                if (value != null)
                {
                    Set(value);
                    EventBus.Send(Consts.UpdateThumbnail, string.Format(Consts.ChildThumbnail, value.Id));
                }
            }
        }

        public List<ChildObject> Children
        {
            get => Get<List<ChildObject>>();
            set => Set(value);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Relies on CurrentChild already being set by the binding; stores its Id so other screens
        /// and later loads see the same child, opens its personal card, then restarts polling for
        /// that child.
        /// </summary>
        private async Task ChildrenChangeAction(object obj)
        {
            SettingsService.CurrentChildId = CurrentChild.Id;

            await NavigateToAsync(PageNameEnum.PersonalCard, NavigationModeEnum.Detail);

            await InvokeCountUpdate();
        }

        /// <summary>
        /// Fetches homework, meeting and learning-material counts for CurrentChild, which must not
        /// be null here, and derives GreenZoneVisible from them.
        /// </summary>
        private async Task UpdateCount()
        {
            SetOnlyForRuLanguage();

            IsSelectionOpened = SettingsService.IsSelectionOpened;

            var countResult = await AccountDataService.GetClientIndicators(CurrentChild.Id, Language, CancellationToken);

            // Both a non-null payload and an Ok status are required; anything else falls back to
            // the counts saved by the last successful call.
            if (countResult.Data != null && countResult.Status == RequestStatus.Ok)
            {
                // Each chained assignment updates the bound property and caches the same value in
                // SettingsService for use when a later request fails.
                SettingsService.LastHomeworkCount = NotDoneHomeworkCount = countResult.Data.HomeworksCount;
                SettingsService.LastMeetingCount = MeetingCount = countResult.Data.AvailableMeetingsCount;
                SettingsService.LastEducationCount = NoReadSlidesCount = countResult.Data.EducationMaterialsCount;

                // News only drives a badge flag and is not cached, so on failure the badge keeps
                // its current value.
                IsNewsBadgeVisible = countResult.Data.NewsCount > 0;
            }
            else
            {
                NotDoneHomeworkCount = SettingsService.LastHomeworkCount;
                MeetingCount = SettingsService.LastMeetingCount;
                NoReadSlidesCount = SettingsService.LastEducationCount;
            }

            // For example, homework 0 and unread materials 0 show the green zone only if
            // SelectionVisible is true and IsSelectionOpened is false; homework 2 shows it
            // regardless.
            if (NotDoneHomeworkCount > 0 || NoReadSlidesCount > 0 || (SelectionVisible && !IsSelectionOpened))
            {
                GreenZoneVisible = true;
            }
            else
            {
                GreenZoneVisible = false;
            }
        }

        private void SetOnlyForRuLanguage()
        {
            if (SettingsService.CurrentLanguage.ToLower() == "ru")
            {
                OnlyForRuLanguage = true;
            }
            else
            {
                OnlyForRuLanguage = false;
            }
        }

        public override async Task LoadDataAsync()
        {
            IsSelectionOpened = SettingsService.IsSelectionOpened;

            // Uses CancellationToken.None rather than the view model's token; a non-Ok status
            // leaves every property unchanged and starts no polling.
            var userResult = await AccountDataService.CurrentUser(CancellationToken.None);

            if (userResult.Status == RequestStatus.Ok)
            {
                var user = userResult.Data;

                // A stored id of 0 means no child has been chosen yet, so the first child is
                // picked and saved.
                if (SettingsService.CurrentChildId == 0 && user.Children.Any())
                {
                    CurrentChild = user.Children.FirstOrDefault();
                    SettingsService.CurrentChildId = CurrentChild.Id;
                }
                else
                {
                    // A stored id missing from the list (for example a child no longer returned)
                    // falls back to the first child. With an empty list, user.CurrentChild is null
                    // and the stored id is left as it is.
                    CurrentChild = user.Children.FirstOrDefault(x => x.Id == SettingsService.CurrentChildId);
                    if (CurrentChild == null)
                    {
                        CurrentChild = user.CurrentChild = user.Children.FirstOrDefault();
                        if (user.CurrentChild != null)
                        {
                            SettingsService.CurrentChildId = user.CurrentChild.Id;
                        }
                    }
                }
                CurrentUser = user;

                // Deleted children are hidden from the menu list, while CurrentChild above is
                // chosen from the unfiltered list.
                Children = CurrentUser.Children.Where(x => !x.IsDeleted).ToList();

                AppSpecifications();

                StoreVisible = CurrentUser.CanSeeStoreMenuItem;

                // The awaited loop runs until its token is cancelled, so this await completes only
                // when another InvokeCountUpdate call replaces the loop.
                await InvokeCountUpdate();
            }
        }

        private async Task SendEmail()
        {
            try
            {
                // Opens the platform mail composer with an empty subject and body addressed to
                // Consts.SupportEmail; both catch blocks swallow errors so the menu keeps working
                // when mail is unavailable.
                await Email.ComposeAsync(string.Empty, string.Empty, Consts.SupportEmail);
            }
            catch (FeatureNotSupportedException)
            {
                // Email is not supported on this device
            }
            catch (Exception)
            {
                // Some other exception occurred
            }
        }

        private async Task Logout()
        {
            SettingsService.Logout();

            await NavigateToAsync(PageNameEnum.Authorization, NavigationModeEnum.Root);
        }

        private async Task NavigateAction(object obj)
        {
            // String parameters are compared below by exact, case-sensitive text.
            var pageName = obj.ToString();

            switch (pageName)
            {
                case "WriteEmailToSupport":
                    await SendEmail();
                    break;

                case "Logout":
                    await Logout();
                    break;

                default:
                    // Matches a PageNameEnum member by its name, e.g. "PersonalCard" yields
                    // PageNameEnum.PersonalCard; an unknown name gives the enum's default.
                    var page = NavigationPagesList.FirstOrDefault(x => x.ToString() == pageName);

                    // Since default is the value zero, whichever member has value zero cannot be
                    // opened through this command, and unknown names do nothing.
                    if (page != default)
                    {
                        await NavigateToAsync(page, NavigationModeEnum.Detail);
                    }
                    break;
            }
        }

        /// <summary>
        /// Runs UpdateCount at once and then every five minutes; cancellation during the delay
        /// throws OperationCanceledException, which ends the loop quietly.
        /// </summary>
        private async Task UpdatingByTime(CancellationToken token)
        {
            try
            {
                while (!token.IsCancellationRequested)
                {
                    await UpdateCount();
                    await Task.Delay(TimeSpan.FromMinutes(5), token);
                }
            }
            catch (OperationCanceledException)
            {
            }
        }

        /// <summary>
        /// Passed by ref so the caller's field itself is replaced; the old source is cancelled
        /// before disposal so its loop exits at its next delay.
        /// </summary>
        private void ConfigureCancellationTokenSource(ref CancellationTokenSource cancellationTokenSource)
        {
            if (cancellationTokenSource != null)
            {
                cancellationTokenSource.Cancel();
                cancellationTokenSource.Dispose();
            }

            cancellationTokenSource = new CancellationTokenSource();
        }

        private async Task InvokeCountUpdate()
        {
            ConfigureCancellationTokenSource(ref timerCancellationTokenSource);

            await UpdatingByTime(timerCancellationTokenSource.Token);
        }

        #endregion
    }
}
