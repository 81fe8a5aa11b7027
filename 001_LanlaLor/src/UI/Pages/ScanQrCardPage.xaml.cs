/*
 * A Xamarin.Forms page whose layout comes entirely from its compiled XAML.
 */
using Xamarin.Forms.Xaml;

namespace LanlaLor.UI.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ScanQrCardPage : BasePage
    {
        public ScanQrCardPage()
        {
            // Creates the controls declared in XAML, so any code using them must follow.
            InitializeComponent();
        }
    }
}
