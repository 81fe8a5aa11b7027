/*
 * Code-behind for a XAML page that, on Android only, sends an orientation message through the
 * event bus as the page leaves the screen.
 */
using LanlaLor.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanlaLor.UI.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomeworkWebViewerPage : BasePage
    {
        public HomeworkWebViewerPage()
        {
            InitializeComponent();
        }

        protected override void OnDisappearing()
        {
            if (Device.RuntimePlatform == Device.Android)
            {
                // Sends a null sender and a true payload before the base handler runs.
                EventBus.Send(Consts.DisallowChangeOrientation, null, true);
            }

            base.OnDisappearing();
        }
    }
}
