/*
 * Page code-behind whose XAML is compiled at build time; adds no logic.
 */
using Xamarin.Forms.Xaml;

namespace LanlaLor.UI.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SubscriptionVisitPage : BasePage
    {
        public SubscriptionVisitPage()
        {
            // Builds the controls declared in the page's XAML.
            InitializeComponent();
        }
    }
}
