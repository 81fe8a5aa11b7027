/*
 * Code-behind for a XAML page deriving from BasePage, its markup compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanlaLor.UI.Pages.Insurance
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InsurancePayPage : BasePage
    {
        public InsurancePayPage()
        {
            // Builds the XAML-declared controls; they stay unset until this call.
            InitializeComponent();
        }
    }
}
