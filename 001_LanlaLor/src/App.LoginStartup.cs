using LanlaLor.Consts;
using LanlaLor.DAL.Dtos;
using LanlaLor.Helpers;
using LanlaLor.Services;
using LanlaLor.UI.Pages;
using LanlaLor.UI.ViewModels;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Plugin.LatestVersion;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanlaLor
{
    public partial class App : Application
    {
        public static bool IsShowingLoginPage { get; set; }
        public static double ScreenWidth;

        static ResourceDictionary primary;

        public App()
        {
            InitializeComponent();

            SetPrimary();

            VersionTracking.Track();

            MainPage = new NavigationPage(new LoginPage());

            if (Device.RuntimePlatform == Device.iOS)
                MainPage.BackgroundColor = Color.White;
            else if (Device.RuntimePlatform == Device.Android)
                MainPage.SetValue(BackgroundColorProperty, Color.White);
#if gas
                MainPage = new NavigationPage(new NPGrandParentLoginPage());

#endif
#if World
            if (MyAccount.IsLoggedIn())
            {
                if (MyAccount.IsLoginAsParent())
                {
                    MainPage = new NavigationPage(new MyWardsPage());
                }
                else if (MyAccount.IsLoginAsGp())
                {
                    MainPage = new NavigationPage(new GPLoginPage());
                }
                else if (MyAccount.IsLoginAsStaff())
                {
                    MainPage = new NavigationPage(new TeacherDrawerPage());
                }
            }
            else
            {
                this.MainPage = new NavigationPage(new LoginPage());
            }

            if (MainPage != null)
            {
                if (Device.RuntimePlatform == Device.iOS)
                    MainPage.BackgroundColor = Color.White;
                else if (Device.RuntimePlatform == Device.Android)
                    MainPage.SetValue(BackgroundColorProperty, Color.White);
            }


#endif
        }

        void SetPrimary()
        {
            primary = new ResourceDictionary();

            switch (MyAccount.GetCompanyId())
            {
                case "EME1907013":
                    primary.Add("Primary", Color.FromHex("#087C8B"));
                    break;
                case "UK":
                    primary.Add("Primary", Color.FromRgb(255, 87, 34));
                    break;
                case "EME1911021":
                case "EME1907051":
                case "EME1907047":
                case "EME1907116":
                case "EME1911012":
                case "EME1907114":
                    primary.Add("Primary", Color.FromHex("#0f0d0d"));
                    break;
                default:
                    primary.Add("Primary", Color.FromHex("#0f0d0d"));
                    break;
            }


            Resources.MergedDictionaries.Add(primary);
        }
        public static ResourceDictionary GetPrimaryColor()
        {
            return primary;
        }

        protected override void OnStart()
        {
            // Handle when your app starts

#if DEBUG
            AppCenter.Start("android=<APPCENTER_DEBUG_APP_SECRET>;", typeof(Analytics), typeof(Crashes));
#else
            AppCenter.Start("android=<APPCENTER_APP_SECRET>;", typeof(Analytics), typeof(Crashes));
#endif

        }

        /// <summary>
        /// Fires when the app goes to the background
        /// </summary>
        protected override void OnSleep()
        {
        }

        protected override void OnResume()
        {
        }

        public static MessagingCenterOptions<bool> NotificationTaskUntillDate
        {
            get
            {
                if (Xamarin.Forms.Application.Current.Properties.ContainsKey(Constants.NotificationTaskUntillDate))
                    return (MessagingCenterOptions<bool>)Xamarin.Forms.Application.Current.Properties[Constants.NotificationTaskUntillDate];

                return null;
            }
            set
            {
                if (Xamarin.Forms.Application.Current.Properties.ContainsKey(Constants.NotificationTaskUntillDate))
                    Xamarin.Forms.Application.Current.Properties[Constants.NotificationTaskUntillDate] = value;
                else
                    Xamarin.Forms.Application.Current.Properties.Add(Constants.NotificationTaskUntillDate, value);
            }
        }


    }
}
