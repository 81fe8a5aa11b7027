/*
 * Code-behind for a page whose XAML is compiled at build time and loaded in its constructor.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanlaLor.UI.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LessonSchemesPage : BasePage
    {
        public LessonSchemesPage()
        {
            InitializeComponent();
        }
    }
}
