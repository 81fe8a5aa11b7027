/*
 * Has no logic of its own: InitializeComponent builds the page from XAML compiled at build time.
 */
using Xamarin.Forms.Xaml;

namespace LanlaLor.UI.Pages.Insurance
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FillInsuranceDetailDataPage : BasePage
    {
        public FillInsuranceDetailDataPage()
        {
            InitializeComponent();
        }
    }
}
