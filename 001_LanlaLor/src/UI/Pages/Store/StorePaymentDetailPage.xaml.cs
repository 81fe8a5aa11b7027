/*
 * Code-behind for a page whose XAML is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanlaLor.UI.Pages.Store
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StorePaymentDetailPage : BasePage
    {
        public StorePaymentDetailPage()
        {
            // Builds the elements declared in the XAML; without it the page stays empty.
            InitializeComponent();
        }
    }
}
