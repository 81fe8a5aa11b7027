/*
 * Declares the code-behind of a XAML-compiled page; its constructor only builds the page's
 * controls from the markup.
 */
using Microsoft.AppCenter.Crashes;
using LanlaLor.Services.Concrete;
using LanlaLor.Services.Localization;
using LanlaLor.UI.Views.DefaultStates;
using LanlaLor.ViewModels;
using Microcharts;
using Xamarin.CommunityToolkit.UI.Views.Options;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanlaLor.UI.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OfferAgreementPage : BasePage
    {
        public OfferAgreementPage()
        {
            // InitializeComponent is generated from the page's XAML and creates its named
            // elements, so any code that uses them must follow this call.
            InitializeComponent();
        }
    }
}
