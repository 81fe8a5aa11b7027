/*
 * Code-behind for a XAML-compiled Xamarin.Forms page deriving from BasePage; it only loads its
 * markup.
 */
using LanlaLor.UI.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanlaLor.UI.Pages.Selection
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectionAmpluaPage : BasePage
    {
        public SelectionAmpluaPage()
        {
            // Builds the XAML-defined content; named elements are null until this runs.
            InitializeComponent();
        }
    }
}
