/*
 * Code-behind for a page whose XAML layout is compiled at build time and built when the page is
 * constructed.
 */
using LanlaLor.UI.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanlaLor.UI.Pages.Store
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StoreItemDetailPage : BasePage
    {
        public StoreItemDetailPage()
        {
            // This builds the XAML-defined content, so any code touching those elements must come
            // after this call.
            InitializeComponent();
        }
    }
}
