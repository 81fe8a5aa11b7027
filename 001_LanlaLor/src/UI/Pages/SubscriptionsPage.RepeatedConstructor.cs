/*
 * Constructs the page; its XAML is compiled at build time and loaded by InitializeComponent.
 */
using Xamarin.Forms.Xaml;

namespace LanlaLor.UI.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SubscriptionsPage : BasePage
    {
        public SubscriptionsPage()
        {
            InitializeComponent();
        }
    }
}
