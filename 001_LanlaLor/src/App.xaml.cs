/*
 * Hosts the Xamarin.Forms application and chooses its first page. The constructor sets the
 * language, registers string resources, the component license and the push-notification handler.
 * OnStart sets up the data, dialog and analytics services, then picks a start page: Schedule when
 * offline, AppUpdate when the update grace period has run out, and otherwise whatever
 * FirstNavigation decides from the stored token, its expiry and the saved credentials. State is
 * shared through SettingsService and two static fields: a pending notification id, and the usage
 * flag that SetAppUsageStatus must set before OnStart reads it.
 */
using System;

using System.Threading.Tasks;
using System.Net.Http;
using System.Collections.Generic;
using System.Reflection;
using System.Resources;
using System.Linq;
using Plugin.Connectivity;
using Plugin.FirebasePushNotification;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using LanlaLor.Services;
using LanlaLor.DAL;
using LanlaLor.Helpers;
using LanlaLor.Services.Localization;
using Xamarin.Forms;
using Xamarin.Essentials;
using LanlaLor.UI.Helpers;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Svg;
using LanlaLor.DAL.DataObjects;
using Syncfusion.SfImageEditor.XForms;
using Syncfusion.Licensing;
using Plugin.LatestVersion;

namespace LanlaLor
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class App : Application
    {
        /// <summary>
        /// Assigned in the constructor, so static code elsewhere can reach the running instance.
        /// </summary>
        public static App CurrentApp;

        /// <summary>
        /// Assigned by SetLanguage after every successful language change.
        /// </summary>
        public CultureInfoExt CurrentCulture { get; set; }
        public CultureInfoExt NeutralCulture { get; set; }

        /// <summary>
        /// The constructor appends one manager for the main assembly's resources, so each App
        /// construction adds another entry.
        /// </summary>
        public static readonly List<ResourceManager> StringResourceManagers = new List<ResourceManager>();

        public string ConfigPrefix { get; set; }

        public static Assembly MainAssembly;

        /// <summary>
        /// Holds the id of a tapped notification until FirstNavigation reaches PersonalCard, where
        /// it is sent on the EventBus and cleared.
        /// </summary>
        private static NotificationObject _notification;

        /// <summary>
        /// Written by SetAppUsageStatus and read by OnStart straight after the blocking wait.
        /// </summary>
        private static bool _isUsageAllowed;


        public App()
        {
            // Runs first, so CurrentCulture is set and the language message is sent before the
            // XAML is loaded.
            SetDefaultLanguage();

            // On Android the window resizes when the soft keyboard opens, rather than panning.
            Xamarin.Forms.PlatformConfiguration.AndroidSpecific.Application.UseWindowSoftInputModeAdjust(On<Xamarin.Forms.PlatformConfiguration.Android>(),
                Xamarin.Forms.PlatformConfiguration.AndroidSpecific.WindowSoftInputModeAdjust.Resize);

            MainAssembly = typeof(App).GetTypeInfo().Assembly;

            // The base name is the assembly name plus ".Resx.Res", e.g. assembly "LanlaLor" gives
            // "LanlaLor.Resx.Res"; the image editor gets its own manager over the same resources.
            StringResourceManagers.Add(new ResourceManager(MainAssembly.GetName().Name + ".Resx.Res", MainAssembly));
            ImageEditorResourceManager.Manager = new ResourceManager(MainAssembly.GetName().Name + ".Resx.Res", MainAssembly);

            InitializeComponent();

            SyncfusionLicenseProvider.RegisterLicense(Consts.SyncfusionKey);
            CurrentApp = this;

            ConfigPrefix = "JR";

            // The method is async void, so registration runs without being awaited.
            NotificationInit();
        }

        /// <summary>
        /// Reads "_id" from the payload and stores it as an int. On iOS it navigates at once; on
        /// other platforms the stored id waits for OnStart's navigation.
        /// </summary>
        private void Current_OnNotificationOpened(object source, FirebasePushNotificationResponseEventArgs e)
        {
            object id;
            e.Data.TryGetValue("_id", out id);

            // TryGetValue leaves id null when the key is absent, so no notification is stored.
            if (id != null)
            {
                _notification = new NotificationObject
                {
                    Id = Convert.ToInt32(id)
                };
            }

            if (DeviceInfo.Platform == DevicePlatform.iOS)
                FirstNavigation();
        }

        private void SetDefaultLanguage()
        {
            // Keeps a saved language; only a blank one is replaced by the device culture's
            // two-letter code, e.g. device "de-DE" gives "de".
            SettingsService.CurrentLanguage = string.IsNullOrWhiteSpace(SettingsService.CurrentLanguage)
                    ? DependencyService.Get<ILocalize>().GetCurrentCultureInfo().TwoLetterISOLanguageName
                    : SettingsService.CurrentLanguage;

            SetLanguage(SettingsService.CurrentLanguage);
        }

        /// <summary>
        /// The "ru" default applies only when called with no argument; a blank argument keeps the
        /// saved language.
        /// </summary>
        public void SetLanguage(string newCode = "ru")
        {
            try
            {
                var localize = DependencyService.Get<ILocalize>();

                if (!string.IsNullOrWhiteSpace(newCode))
                {
                    SettingsService.CurrentLanguage = newCode;
                }

                CultureInfoExt culture;


                // Falls back to the device culture's full name only when no language is stored.
                if (!string.IsNullOrEmpty(SettingsService.CurrentLanguage))
                {
                    culture = new CultureInfoExt(SettingsService.CurrentLanguage);
                }
                else
                {
                    culture = new CultureInfoExt(localize.GetCurrentCultureInfo().Name);
                }

                // Only the two-letter codes are compared, so a change from "en-US" to "en-GB" does
                // not call SetLocale.
                if (localize.GetCurrentCultureInfo().TwoLetterISOLanguageName != culture.TwoLetterISOLanguageName)
                {
                    localize.SetLocale(culture);
                }

                CurrentCulture = culture;

                // Sent after CurrentCulture is updated, so listeners read the new culture.
                EventBus.Send(Consts.ChangeLanguageMessage);
            }
            catch (Exception ex)
            { }
        }

        /// <summary>
        /// Builds the headers DataService sends with requests: the package name with the
        /// lower-cased platform, e.g. "package:android", and the app version.
        /// </summary>
        private Dictionary<string, string> AppHeader()
        {
            // Track must run before CurrentVersion is read.
            VersionTracking.Track();

            string currentVersion = VersionTracking.CurrentVersion;
            string osVer = Device.RuntimePlatform.ToLower();

            return new Dictionary<string, string>
            {
                {"X-EDU-ERP-CLIENT-APP-ID", $"{AppInfo.PackageName}:{osVer}"},
                {"X-EDU-ERP-CLIENT-APP-VERSION", currentVersion}
            };
        }

        protected override void OnStart()
        {
            var handler = DependencyService.Get<Helpers.DependencyService.ICustomNetService>().GetHttpClientHandler();

            // The token is passed as a lambda, so each request reads the current AuthorizeToken,
            // including one renewed by a later login.
            DataService.Init(false, Consts.ApiUrl, AppHeader(), null,
                handler,
                () => SettingsService.AuthorizeToken,
                DeviceInfo.Platform == DevicePlatform.Android);

            DialogService.Init(this);
            ViewAnimationExtensions.Init(() => false);

            SvgImageSource.RegisterAssembly();
            Device.SetFlags(new[] {"RadioButton_Experimental"});

            // Combines the per-platform keys into one start string and enables analytics and crash
            // reporting.
            AppCenter.Start("android=" + Consts.AppCenterAndroidKey + ";" + "ios=" + Consts.AppCenterIosKey + ";",
                typeof(Analytics), typeof(Crashes));

            // Offline, the Schedule page opens with no version check and no login.
            if (!CrossConnectivity.Current.IsConnected)
            {
                NavigationService.Init(PageNameEnum.Schedule,
                    PageNameEnum.SlideMenu,
                    () => MainPage,
                    (page) => MainPage = new NavigationPage(page),
                    true);

                return;
            }

            // Blocks until the version check completes, because _isUsageAllowed is read on the
            // next line.
            Task.Run(SetAppUsageStatus).Wait();
            if (!_isUsageAllowed)
            {
                NavigationService.Init(PageNameEnum.AppUpdate, PageNameEnum.SlideMenu, () => MainPage, (page) => MainPage = new NavigationPage(page), false);
                return;
            }

            FirstNavigation();
        }

        private async void NotificationInit()
        {
            // The handler is attached before registration, so a tap that arrives during setup is
            // not missed.
            CrossFirebasePushNotification.Current.OnNotificationOpened += Current_OnNotificationOpened;

            try
            {
                CrossFirebasePushNotification.Current.RegisterForPushNotifications();
            }
            catch (Exception e)
            {
                // Registration errors are written to the console and not rethrown.
                System.Console.WriteLine(e);
            }
        }

        /// <summary>
        /// Chooses the start page from the stored token's expiry and the saved credentials, and may
        /// log in again synchronously first.
        /// </summary>
        private void FirstNavigation()
        {
            // Returns true when the server lists any offer agreements; it then opens
            // OfferAgreement, sends the list, and the caller stops navigating.
            bool handleOfferAgreements()
            {
                var result = DataService.AccountDataService.GetOfferAgreements().Result;

                if (result.Status == RequestStatus.Ok && result.Data != null && result.Data.Any())
                {
                    NavigationService.Init(
                        PageNameEnum.OfferAgreement,
                        PageNameEnum.SlideMenu,
                        () => MainPage,
                        (page) => MainPage = new NavigationPage(page),
                        false);

                    EventBus.Send(Consts.OpenOfferAgreements, result.Data.ToList());

                    return true;
                }

                return false;
            }

            // Deletes the push token on the server only when both a push token and an auth token
            // are held, then clears it locally.
            void removeFcmToken()
            {
                if (SettingsService.FirebaseToken != null && SettingsService.AuthorizeToken != null)
                {
                    _ = DataService.AccountDataService.DeleteFirebaseToken(SettingsService.FirebaseToken).Result;
                    SettingsService.FirebaseToken = null;
                }
            }

            // Drops the time of day, and swaps the unset DateTime year 1 for the current year
            // while keeping month and day; an unset date becomes 1 January of this year.
            var date = new DateTime(SettingsService.AuthorizeTokenExpiredDate.Year == 1 ? DateTime.Now.Year : SettingsService.AuthorizeTokenExpiredDate.Year, SettingsService.AuthorizeTokenExpiredDate.Month, SettingsService.AuthorizeTokenExpiredDate.Day);

            // Re-login starts two days before expiry: an expiry of 10 March makes this true from
            // midnight on 8 March onward.
            if (date.AddDays(-2) <= DateTime.Now)
            {
                if (!string.IsNullOrWhiteSpace(SettingsService.Password))
                {
                    string password;
                    try
                    {
                        // A password that fails to decrypt is treated like missing credentials:
                        // the push token is removed and Authorization opens.
                        password = EncryptService.Decrypt(SettingsService.Password, Consts.EncryptPassKey);
                    }
                    catch
                    {
                        removeFcmToken();

                        NavigationService.Init(PageNameEnum.Authorization,
                            PageNameEnum.SlideMenu,
                            () => MainPage,
                            (page) => MainPage = new NavigationPage(page),
                            false);

                        return;
                    }

                    var result = DataService.AccountDataService.Authorization(SettingsService.Login, password).Result;
                    if (result.Status == RequestStatus.Ok && result.Data != null)
                    {
                        SettingsService.AuthorizeToken = result.Data.AccessToken;
                        // A null Expires stores the default DateTime, which the year-1 rule above
                        // maps to the current year.
                        SettingsService.AuthorizeTokenExpiredDate = result.Data.Expires.GetValueOrDefault();

                        // The token refresh handler is attached only after a valid login, so the
                        // upload can use the auth token.
                        CrossFirebasePushNotification.Current.OnTokenRefresh += OnTokenRefresh;

                        if (handleOfferAgreements())
                            return;

                        NavigationService.Init(
                            PageNameEnum.PersonalCard,
                            PageNameEnum.SlideMenu,
                            () => MainPage,
                            (page) => MainPage = new NavigationPage(page),
                            true);

                        // The pending notification is sent only after PersonalCard is set up as
                        // the root.
                        if (_notification != null)
                        {
                            EventBus.Send(Consts.OpenNotification, _notification);
                            _notification = null;
                        }
                    }
                    else
                    {
                        removeFcmToken();

                        NavigationService.Init(
                            PageNameEnum.Authorization,
                            PageNameEnum.SlideMenu,
                            () => MainPage,
                            (page) => MainPage = new NavigationPage(page),
                            false);
                    }
                }
                else
                {
                    removeFcmToken();

                    NavigationService.Init(
                        PageNameEnum.Authorization,
                        PageNameEnum.SlideMenu,
                        () => MainPage,
                        (page) => MainPage = new NavigationPage(page),
                        false);
                }
            }
            else if (SettingsService.AuthorizeToken != null)
            {
                CrossFirebasePushNotification.Current.OnTokenRefresh += OnTokenRefresh;

                if (handleOfferAgreements())
                    return;

                NavigationService.Init(PageNameEnum.PersonalCard,
                    PageNameEnum.SlideMenu,
                    () => MainPage,
                    (page) => MainPage = new NavigationPage(page),
                    true);

                if (_notification != null)
                {
                    EventBus.Send(Consts.OpenNotification, _notification);
                    _notification = null;
                }
            }
            else
            {
                // No token and no expiry close at hand: the push token is cleared and the user is
                // sent to Authorization.
                removeFcmToken();

                NavigationService.Init(PageNameEnum.Authorization,
                    PageNameEnum.SlideMenu,
                    () => MainPage,
                    (page) => MainPage = new NavigationPage(page),
                    false);
            }
        }

        /// <summary>
        /// Gives outdated installs 30 days. The first outdated launch stores now plus 30 days.
        /// Later outdated launches are blocked once the days left reach zero. Updating removes the
        /// date. Because exist is read before the date is set, the launch that stores it is always
        /// allowed.
        /// </summary>
        async Task SetAppUsageStatus()
        {
            try
            {
                SettingsService.IsUsingLatestVersion = await IsUsingLatestVersion();

                var exist = Preferences.ContainsKey(nameof(Consts.LastDateForUpdate));

                if(!SettingsService.IsUsingLatestVersion && !exist)
                {
                    Preferences.Set(nameof(Consts.LastDateForUpdate), DateTime.Now.AddDays(30));
                }
                else if(SettingsService.IsUsingLatestVersion && exist)
                {
                    Preferences.Remove(nameof(Consts.LastDateForUpdate));
                }

                DateTime lastDateForUpdate = Preferences.Get(nameof(Consts.LastDateForUpdate), DateTime.MinValue);

                if(exist)
                {
                    // TimeSpan.Days truncates toward zero, so 0.5 days left gives 0 and blocks
                    // use, and 3 days past the date gives -3.
                    var days = (lastDateForUpdate - DateTime.Now).Days;

                    if (days <= 0 && !SettingsService.IsUsingLatestVersion)
                    {
                        _isUsageAllowed = false;
                        return;
                    }
                }

                _isUsageAllowed = true;
            }
            catch (Exception ex)
            {
                // Any failure in the check allows use.
                _isUsageAllowed = true;
            }
        }

        /// <summary>
        /// On iOS, versions are compared directly, e.g. current 1.2.0 against store 1.3 gives
        /// false. If either version fails to parse, the install counts as latest.
        /// </summary>
        async Task<bool> IsUsingLatestVersion()
        {
            if (DeviceInfo.Platform == DevicePlatform.iOS)
            {
                Version latestVersion = null;
                bool parsed = Version.TryParse(VersionTracking.CurrentVersion, out Version currentVersion);

                if (parsed)
                    parsed = Version.TryParse(await CrossLatestVersion.Current.GetLatestVersionNumber(), out latestVersion);

                return !parsed || latestVersion.CompareTo(currentVersion) <= 0;
            }
            else
            {
                return await CrossLatestVersion.Current.IsUsingLatestVersion();
            }
        }

        private async void OnTokenRefresh(object s, FirebasePushNotificationTokenEventArgs p)
        {
            // Stored before sending, so removeFcmToken can remove it from the server later.
            SettingsService.FirebaseToken = p.Token;
            // The upload's result is not inspected; only the stored token is kept for later
            // removal.
            await DataService.AccountDataService.SendFirebaseToken(p.Token);
        }
    }
}
