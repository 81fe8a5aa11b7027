/*
 * Compiled-XAML page that derives from BasePage and only builds its markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanlaLor.UI.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SubscriptionsPage : BasePage
    {
        public SubscriptionsPage()
        {
            // Creates the controls declared in the paired XAML file.
            InitializeComponent();
        }
    }
}
