using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using LanlaLor.DAL;
using LanlaLor.DAL.DataObjects;
using LanlaLor.DAL.DataServices.Remote.Interfaces;
using LanlaLor.Helpers;
using LanlaLor.Services;
using LanlaLor.Services.Localization;
using LanlaLor.UI.Converters;
using Plugin.Connectivity;
using Xamarin.Essentials;
using Device = Xamarin.Forms.Device;
namespace LanlaLor.ViewModels
{
    internal class PersonalCardViewModel : BaseViewModel
    {
        /// <summary>
        /// Seconds; bounds the skills card download so a slow server does not hold up the profile
        /// load.
        /// </summary>
        const int _timeout = 3;
        public PersonalCardViewModel()
        {
            // A tapped notification opens its detail page, then the back stack is cleared with
            // "RemoveAll".
            EventBus.Subscribe<NotificationObject>(this, Consts.OpenNotification, async x =>
            {
                await NavigateToAsync(PageNameEnum.NotificationDetail, parameters: new Dictionary<string, object>
                {
                    {"Notification", x}
                });

                await NavigateBackAsync("RemoveAll");
            });
        }

        #region Commands

        public System.Windows.Input.ICommand AllSubscriptionsCommand => MakeRelayCommand(AllSubscriptionsAction);

        public System.Windows.Input.ICommand ChangeProfileImageCommand =>
            MakeRelayCommand(ChangeProfileImageAction);

        public System.Windows.Input.ICommand PayCommand => MakeRelayCommand(PayAction);

        public System.Windows.Input.ICommand ShowVisitCommand => MakeRelayCommand(ShowVisitAction);

        public System.Windows.Input.ICommand GoToSkillsCardCommand => MakeRelayCommand(GoToSkillsCardAction);

        public System.Windows.Input.ICommand ConfirmChildDataCommand => MakeRelayCommand(ConfirmChildDataAction);
        #endregion

        #region Property

        public List<SubscriptionObject> ActiveSubscriptionCollection
        {
            get => Get<List<SubscriptionObject>>(null);
            set => Set(value);
        }
        public bool IsSkillCardVisible
        {
            get => Get(false);
            set => Set(value);
        }
        readonly HttpClient _httpClient = new HttpClient
        {
            Timeout = TimeSpan.FromSeconds(_timeout)
        };
        public LessonObject NextLesson
        {
            get => Get<LessonObject>(null);
            set => Set(value);
        }

        public UserObject CurrentUser
        {
            get => Get<UserObject>(null);
            set => Set(value);
        }

        public bool ShowMedSpravka
        {
            get => Get<bool>(false);
            set => Set(value);
        }

        public bool NavigationVisible
        {
            get => Get<bool>(false);
            set => Set(value);
        }

        public string SkillsCardUrl
        {
            get => Get<string>(null);
            set => Set(value);
        }

        public bool IsChildDataConfirmed
        {
            get => Get<bool>(false);
            set => Set(value);
        }
        #endregion

        #region Actions

        async Task ChangeProfileImageAction(object obj)
        {
            await NavigateToAsync(PageNameEnum.ProfileImageEdit, parameters: new Dictionary<string, object>
            {
                { "Child", null }
            });
        }

        async Task AllSubscriptionsAction(object obj)
        {
            await NavigateToAsync(PageNameEnum.Subscriptions, parameters: new Dictionary<string, object>
                                                       {
                                                           {"CurrentChildId", CurrentUser?.CurrentChild?.Id}
                                                       });
        }

        async Task PayAction(object o)
        {
            var sub = (SubscriptionObject)o;
            // The display name is filled in from the subscription type before the payment page
            // gets the object; the argument must be a SubscriptionObject or the cast throws.
            sub.Name = sub.Type.SubscriptionName();
            await NavigateToAsync(PageNameEnum.SubscriptionPay, parameters: new Dictionary<string, object>
            {
                { "subscription", sub },
                { "child", CurrentUser.CurrentChild },
            });
        }

        async Task ShowVisitAction(object obj)
        {
            if (obj is SubscriptionObject subscriptionObject)
            {
                await NavigateToAsync(PageNameEnum.SubscriptionVisit, parameters: new Dictionary<string, object>
                {
                    {"Subscription", subscriptionObject}
                });
            }
        }

        /// <summary>
        /// Async void: exceptions cannot reach a caller, so they are caught and logged here.
        /// </summary>
        async void CheckAppUpdateAvailable()
        {
            try
            {
                if (!SettingsService.IsUsingLatestVersion)
                {
                    var lastDateForUpdate = Preferences.Get("LastDateForUpdate",DateTime.MinValue);
                    if (await ShowQuestion(Tx.T("App_New_Version_Title"), Tx.T("App_New_Version"), Tx.T("Dialogs_Yes"), Tx.T("Dialogs_No")))
                    {
                        await Browser.OpenAsync(DeviceInfo.Platform == DevicePlatform.iOS ? "https://apps.apple.com/us/app/sample-app/id1000000000" : "https://play.google.com/store/apps/details?id=com.example.cabinetapp");
                    }
                    else
                    {
                        // The day count is the stored deadline minus now; with no stored value it
                        // falls back to DateTime.MinValue and the count is a large negative
                        // number.
                        await ShowAlert(Tx.T("Pages_PersonalCard_AttentionAlert"),
                            string.Format(Tx.T("Pages_PersonalCard_AppUpdate"), (lastDateForUpdate - DateTime.Now).Days), "ok");
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
        }
        
        async void CheckAppUpdateAvailableWithoutDate()
        {
            try
            {
                // Asks the store for the latest published version; unlike the method above it
                // shows no deadline when the parent declines.
                if (!await Plugin.LatestVersion.CrossLatestVersion.Current.IsUsingLatestVersion())
                {
                    if (await ShowQuestion(Tx.T("App_New_Version_Title"), Tx.T("App_New_Version"), Tx.T("Dialogs_Yes"), Tx.T("Dialogs_No")))
                    {
                        await Browser.OpenAsync(DeviceInfo.Platform == DevicePlatform.iOS ? "https://apps.apple.com/us/app/sample-app/id1000000000" : "https://play.google.com/store/apps/details?id=com.example.cabinetapp");
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
        }

        public override async Task LoadDataAsync()
        {
            await LoadDataLayer(async () =>
            {
                var currentUserResult = await DataService // получаем пользователя
                                      .AccountDataService.CurrentUser(CancellationToken);
                // Both a 200 status and non-null data are required; otherwise the load reports
                // false and nothing is assigned.
                if (currentUserResult.Status == RequestStatus.Ok && currentUserResult.Data != null)
                {
                    var user = currentUserResult.Data;
                    ShowMedSpravka = user.ShowMedicalCert;
                    // Any child with unconfirmed data sends the parent to the confirmation page as
                    // the new root, passing only the unconfirmed children; loading still continues
                    // below.
                    if (user.Children.Any(x=>!x.ConfirmedData))
                    {
                        await NavigateToAsync(PageNameEnum.ConfirmChildData, NavigationModeEnum.Root, new Dictionary<string, object>
                        {
                            { "Children", user.Children.Where(x=>!x.ConfirmedData).ToList() }
                        });
                    }
                    else IsChildDataConfirmed = true;
                    NavigationVisible = true;
                    // A stored id of 0 means no child has been chosen yet, so the first child is
                    // picked and persisted.
                    if (SettingsService.CurrentChildId == 0 && user.Children.Any())
                    {
                        user.CurrentChild = user.Children.FirstOrDefault();
                        CurrentUser = user;
                        SettingsService.CurrentChildId = CurrentUser.CurrentChild.Id;

                    }
                    else
                    {
                        // A stored id that no longer matches any child falls back to the first
                        // child; with no children the stored id is reset to 0.
                        user.CurrentChild = user.Children.FirstOrDefault(x => x.Id == SettingsService.CurrentChildId);
                        if (user.CurrentChild == null)
                        {
                            user.CurrentChild = user.Children.FirstOrDefault();
                            SettingsService.CurrentChildId = user.CurrentChild?.Id ?? 0;
                        }
                        CurrentUser = user;
                    }
                    // CurrentChild can still be null here when the user has no children; lessons
                    // and subscriptions are then left at their previous values.
                    if (CurrentUser.CurrentChild != null)
                    {
                        var lessonResult = await DataService.AccountDataService.Lessons(CurrentUser.CurrentChild.Id, DateTime.Now,DateTime.Now.AddDays(10),Language, CancellationToken).ConfigureAwait(true);
                        if (lessonResult.Status == RequestStatus.Ok && lessonResult.Data != null)
                        {
                            // Lessons are requested for the next ten days, then filtered again to
                            // those strictly after now, because the range starts at the current
                            // moment and may include one already begun; null if none remain.
                            NextLesson = lessonResult.Data.OrderBy(x=>x.DateTime).Where(x=>x.DateTime > DateTime.Now).FirstOrDefault();
                        }
                        else
                            return false;
                        // Only active or future subscriptions are kept, newest start first; the
                        // null-conditional yields a null list when the child has none.
                        ActiveSubscriptionCollection = CurrentUser.CurrentChild?.AllSubscriotions?.OrderByDescending(x => x.StartDateTime).Where(x=>x.IsActive || x.IsFuture).ToList() ;
                    }

                    
                    // Built from the stored child id, not CurrentChild, so it is 0 when there are
                    // no children.
                    SkillsCardUrl = $"{Consts.PortalUrl}/ru/Student/GetImageSkill/{SettingsService.CurrentChildId}?schoolTypeId={(int)Consts.SchoolTypeValue}";
                    // The image is downloaded before the visibility flag is set, so the card shows
                    // only when both a child photo path and image bytes exist; a failed or non-200
                    // download yields null and hides it.
                    skillsCardImg =  await DownloadImageAsync();
                    IsSkillCardVisible = CurrentUser?.CurrentChild?.PhotoPath != null && skillsCardImg != null;
                    // Not awaited: the store version check and its dialog run alongside the rest
                    // of the load, and their errors are only written to the console.
                    CheckAppUpdateAvailableWithoutDate();
                    State = "Normal";
                    return true;
                }
                return false;

            }).ConfigureAwait(true);
        }
        byte[] skillsCardImg;
        async Task GoToSkillsCardAction()
        {
            await NavigateToAsync(PageNameEnum.SkillsCard, parameters: new Dictionary<string, object> {{"skillsCardImg", skillsCardImg}});
        }

        async Task<byte[]> DownloadImageAsync()
        {
            try
            {
                // Any exception, including a timeout, is swallowed and turned into null.
                using (var httpResponse = await _httpClient.GetAsync(SkillsCardUrl))
                {
                    if (httpResponse.StatusCode == HttpStatusCode.OK)
                    {
                        return await httpResponse.Content.ReadAsByteArrayAsync();
                    }
                    else
                        return null;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        async Task ConfirmChildDataAction()
        {
            await NavigateToAsync(PageNameEnum.ConfirmChildData, parameters: new Dictionary<string, object>
                {
                    { "Children", new List<ChildObject>{CurrentUser.CurrentChild} }
                });
        }
        #endregion

    }
}
