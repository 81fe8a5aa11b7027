/*
 * Code-behind for a XAML page built on BasePage that only loads its markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanlaLor.UI.Pages.Insurance
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InsurancesPage : BasePage
    {
        public InsurancesPage()
        {
            // Builds the controls declared in the XAML, so named elements exist only after this
            // call.
            InitializeComponent();
        }
    }
}
