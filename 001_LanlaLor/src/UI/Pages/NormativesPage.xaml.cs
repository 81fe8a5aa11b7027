/*
 * Code-behind for a build-time-compiled XAML page deriving from BasePage, adding no behaviour of
 * its own.
 */
using LanlaLor.UI.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanlaLor.UI.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NormativesPage : BasePage
    {
        public NormativesPage()
        {
            // Builds the elements declared in the page's XAML; without this call the page stays
            // empty.
            InitializeComponent();
        }
    }
}
