/*
 * Code-behind for a XAML page derived from BasePage, whose constructor only builds the compiled
 * layout.
 */
using FFImageLoading.Transformations;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;

namespace LanlaLor.UI.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewsDetailPage : BasePage
    {
        public NewsDetailPage()
        {
            // Builds the controls declared in the paired XAML, so no named element is usable
            // before this call.
            InitializeComponent();
        }
    }
}
