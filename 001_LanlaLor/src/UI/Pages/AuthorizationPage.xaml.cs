/*
 * Loads this page's compiled XAML markup and hides the navigation bar of any hosting
 * NavigationPage.
 */
using LanlaLor.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanlaLor.UI.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AuthorizationPage : BasePage
    {
        public AuthorizationPage()
        {
            InitializeComponent();
            // Runs after InitializeComponent so the markup is already loaded when the bar is
            // hidden.
            NavigationPage.SetHasNavigationBar(this, false);
        }
    }
}
