/*
 * Builds the compiled XAML page, then hides five items on its PDF viewer's toolbar: annotation,
 * bookmark, undo, redo and print.
 */
using LanlaLor;
using LanlaLor.UI.Controls;
using LanlaLor.UI.Views.DefaultStates;
using LanlaLor.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.CommunityToolkit.Behaviors;

namespace LanlaLor.UI.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PdfViewerPage : BasePage
    {
        public PdfViewerPage()
        {
            // Creates the XAML-declared controls, including pfdViewerControl, so the toolbar calls
            // below must follow this line.
            InitializeComponent();

            // Each item is chosen by its string key and hidden by passing false.
            pfdViewerControl.Toolbar.SetToolbarItemVisibility("annotation", false);
            pfdViewerControl.Toolbar.SetToolbarItemVisibility("bookmark", false);
            pfdViewerControl.Toolbar.SetToolbarItemVisibility("undo", false);
            pfdViewerControl.Toolbar.SetToolbarItemVisibility("redo", false);
            pfdViewerControl.Toolbar.SetToolbarItemVisibility("print", false);
        }
    }
}
