/*
 * Code-behind for a Xamarin.Forms page, derived from BasePage, whose XAML is compiled at build
 * time.
 */
namespace LanlaLor.UI.Pages.Store
{
    using LanlaLor.UI.Pages;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StorePage : BasePage
    {
        public StorePage()
        {
            // Creates the controls declared in the page's XAML; without this call the page shows
            // none of them.
            InitializeComponent();
        }
    }
}
