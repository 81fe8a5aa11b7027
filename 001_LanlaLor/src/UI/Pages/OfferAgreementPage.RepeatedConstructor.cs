/*
 * Creates a Xamarin.Forms page whose layout comes from XAML compiled at build time.
 */
using Xamarin.Forms.Xaml;

namespace LanlaLor.UI.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OfferAgreementPage : BasePage
    {
        public OfferAgreementPage()
        {
            // Loads the XAML-defined controls; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
