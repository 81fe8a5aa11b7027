/*
 * Code-behind for a Xamarin.Forms page, derived from BasePage, whose layout comes from build-time
 * compiled XAML.
 */
using LanlaLor.Services.Localization;
using LanlaLor.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanlaLor.UI.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UserCardPage : BasePage
    {
        public UserCardPage()
        {
            // Builds the controls declared in the XAML; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
