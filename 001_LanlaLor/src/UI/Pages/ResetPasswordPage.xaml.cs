/*
 * A Xamarin.Forms page whose only code loads its compiled XAML layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanlaLor.UI.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ResetPasswordPage : BasePage
    {
        public ResetPasswordPage()
        {
            // Builds the XAML-declared controls, so it must run before any code touches them.
            InitializeComponent();
        }
    }
}
