/*
 * A XAML-compiled page deriving from BasePage whose constructor just builds its markup-defined
 * content.
 */
using LanlaLor.Services.Localization;
using LanlaLor.UI.Pages.Store.ViewTemplate;
using LanlaLor.UI.Styles;
using Newtonsoft.Json;
using Syncfusion.XForms.TabView;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanlaLor.UI.Pages.Store
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StoreOrdersPage : BasePage
    {
        public StoreOrdersPage()
        {
            // Builds the controls declared in the page's XAML; any named elements stay null until
            // this call runs.
            InitializeComponent();
        }
    }
}
