/*
 * Code-behind for a Xamarin.Forms page derived from BasePage, with its XAML compiled.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanlaLor.UI.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CoachCommentPage : BasePage
    {
        public CoachCommentPage()
        {
            // Builds the XAML layout, so named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
