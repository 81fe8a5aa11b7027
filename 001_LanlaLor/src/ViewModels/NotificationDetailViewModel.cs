using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using LanlaLor.DAL;
using LanlaLor.DAL.DataObjects;
using static LanlaLor.DAL.DataService;
using LanlaLor.Helpers;
using LanlaLor.Services;
using LanlaLor.Services.Localization;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace LanlaLor.ViewModels
{
    /// <summary>
    /// View model for one notification; loads the full record by id and routes its MainLink to a
    /// screen inside the app or to the browser.
    /// </summary>
    class NotificationDetailViewModel : BaseViewModel
    {
        #region Commands

        public ICommand ReadNotificationCommand => MakeRelayCommand(ReadNotificationAction);
        public ICommand MoreInfoCommand => MakeRelayCommand(MoreInfoAction);

        #endregion

        #region Properties

        public NotificationObject Notification { get => Get<NotificationObject>(); set => Set(value); }

        #endregion

        #region Command Actions

        /// <summary>
        /// The link checks run in order and are case-sensitive, so a link holding both "LessonPlan"
        /// and "homework" goes to the lesson branch.
        /// </summary>
        private async Task MoreInfoAction(object obj)
        {
            if (Notification.MainLink.Contains("LessonPlan"))
            {
                // The lesson list is fetched for a two-day window around the notification time,
                // e.g. a 10:00 notification on the 5th covers the 4th 10:00 to the 6th 10:00.
                var startDate = Notification.DateTime.AddDays(-1);
                var endDate = Notification.DateTime.AddDays(1);

                ShowLoading();
                var lessons = await AccountDataService.Lessons(SettingsService.CurrentChildId, startDate, endDate, Language, CancellationToken);
                HideLoading();

                if (lessons.Status == RequestStatus.Ok && lessons.Data != null)
                {
                    // Matching is by substring, so plan id 12 also matches a link that contains
                    // 123; the first match in the returned order wins. An entry without a plan
                    // (an event, a lesson with no plan) matches no link.
                    var lesson = lessons.Data.FirstOrDefault(x => x.LessonPlanId != null && Notification.MainLink.Contains(x.LessonPlanId.ToString()));
                    if (lesson != null)
                    {
                        await NavigateToAsync(PageNameEnum.LessonScheme, parameters: new System.Collections.Generic.Dictionary<string, object> { ["Lesson"] = lesson });
                    }
                }
            }
            else if (Notification.MainLink.Contains("homework"))
            {
                // Takes the fourth '/' segment before any query; in "/a/b/15?x" the segments are
                // "", "a", "b", "15", so the id is 15. A link with fewer segments throws here.
                var id = Notification.MainLink.Split('?')[0].Split('/')[3];
                if (long.TryParse(id, out var childId))
                {
                    // The child is switched and the change event is sent before navigation, so the
                    // homework page loads for that child.
                    SettingsService.CurrentChildId = childId;
                    await EventBus.SendAsync(Consts.ChangeData);
                    await NavigateToAsync(PageNameEnum.Homework, NavigationModeEnum.Detail);
                }                
            }
            else if (Notification.MainLink.Contains("Slider"))
            {
                // Takes the value of the first query parameter; a link without '?' or '=' throws
                // here.
                var id = Notification.MainLink.Split('?')[1].Split('=')[1];
                if (int.TryParse(id, out var educationMaterialId))
                {
                    await NavigateToAsync(PageNameEnum.EducationMaterialSlide,
                        parameters: new System.Collections.Generic.Dictionary<string, object> { ["EducationMaterial"] = new EducationMaterialObject() { Id = educationMaterialId } });
                }                
            }
            else
            {
                // Any other link must be an absolute URI or the Uri constructor throws.
                await Browser.OpenAsync(new Uri(Notification.MainLink));
            }
        }

        private async Task ReadNotificationAction(object obj)
        {
            ShowLoading();
            var readResult = await AccountDataService.ReadNotification(Notification.Id, CancellationToken);
            if (readResult.Status == RequestStatus.Ok)
            {
                await NavigateToAsync(PageNameEnum.Notifications, NavigationModeEnum.Detail);
            }
            // Loading is hidden only after navigation when the read succeeds.
            HideLoading();
        }

        #endregion

        #region Methods

        /// <summary>
        /// The navigation parameter supplies only the id; the displayed object is always the
        /// freshly fetched one.
        /// </summary>
        public override async Task LoadDataAsync()
        {
            await LoadDataLayer(async () =>
            {
                if (NavigationParams.TryGetValue("Notification", out NotificationObject notification))
                {
                    var notificationData = await AccountDataService.GetNotification(notification.Id, CancellationToken);
                    if (notificationData.Status == RequestStatus.Ok && notificationData.Data != null)
                    {
                        notification = notificationData.Data;
                        if(Device.RuntimePlatform == Device.iOS)
                        {
                            FixHtmlForIos(notification);
                        }
                        // Rewrites protocol-relative image sources to https so the web view can
                        // resolve them without a page origin.
                        notification.Html = notification.Html.Replace("src=\"//", "src=\"https://");
                        Notification = notification;
                        State = "Normal";
                        return true;
                    }
                }
                return false;
            });
        }

        private void FixHtmlForIos(NotificationObject obj)
        {
            obj.Html = Consts.FixEncodingForIos + obj.Html;
            // The HTML is wrapped in a template sized to the page width minus 70, e.g. 390 becomes
            // 320.
            obj.Html = string.Format(Consts.FixHtmlFontSizeForIos, Application.Current.MainPage.Width - 70, obj.Html);
        }

        #endregion
    }
}
