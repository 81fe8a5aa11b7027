/*
 * Code-behind for a page with build-time compiled XAML, which the constructor loads.
 */
using SkiaSharp;
using Xamarin.Forms.Xaml;

namespace LanlaLor.UI.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SubscriptionPayPage : BasePage
    {
        public SubscriptionPayPage()
        {
            // Named XAML elements stay null until this runs.
            InitializeComponent();
        }
    }
}
