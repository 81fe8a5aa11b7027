/*
 * Code-behind for a Xamarin.Forms page, based on BasePage, with compiled XAML layout.
 */
using LanlaLor.UI.Pages;
using Xamarin.Forms.Xaml;

namespace LanlaLor.UI.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TestPage : BasePage
    {
        public TestPage()
        {
            // Builds the XAML-defined content; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
