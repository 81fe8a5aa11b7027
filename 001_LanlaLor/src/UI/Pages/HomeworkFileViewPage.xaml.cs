/*
 * Code-behind for a build-compiled XAML page inheriting BasePage.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanlaLor.UI.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomeworkFileViewPage : BasePage
    {
        public HomeworkFileViewPage()
        {
            // Builds the controls declared in XAML.
            InitializeComponent();
        }
    }
}
