/*
 * Code-behind for a XAML-compiled page derived from BasePage; its constructor loads the markup
 * layout.
 */
namespace LanlaLor.UI.Pages
{
    using LanlaLor.UI.Styles;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppUpdatePage : BasePage
    {
        public AppUpdatePage()
        {
            // Builds the XAML-declared controls; named elements stay null until this call
            // completes.
            InitializeComponent();
        }
    }
}
