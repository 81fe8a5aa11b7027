/*
 * Xamarin.Forms page with a build-time compiled XAML layout and no added behaviour.
 */
using Xamarin.Forms.Xaml;

namespace LanlaLor.UI.Pages.Insurance
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomInsurancePage : BasePage
    {
        public CustomInsurancePage()
        {
            // Builds the controls declared in XAML.
            InitializeComponent();
        }
    }
}
