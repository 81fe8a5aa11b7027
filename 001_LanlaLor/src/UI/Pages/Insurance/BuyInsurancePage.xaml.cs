/*
 * Code-behind for a Xamarin.Forms page whose XAML layout is compiled at build time.
 */
using Xamarin.Forms.Xaml;

namespace LanlaLor.UI.Pages.Insurance
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BuyInsurancePage : BasePage
    {
        public BuyInsurancePage()
        {
            // Builds the XAML-declared controls; named elements are null until this runs.
            this.InitializeComponent();
        }
    }
}
