/*
 * A Xamarin.Forms page derived from BasePage whose XAML layout is compiled at build time and built
 * by its constructor.
 */
using LanlaLor.ViewModels.Store;
using FFImageLoading.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanlaLor.UI.Pages.Store
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StoreItemZoomPhotoPage : BasePage
    {
        public StoreItemZoomPhotoPage()
        {
            // Creates the elements declared in XAML, so named elements stay null until this call
            // has run.
            InitializeComponent();
        }
    }
}
