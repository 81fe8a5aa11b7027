/*
 * Builds a page, derived from BasePage, whose XAML is compiled at build time; the constructor only
 * loads that markup.
 */
#pragma warning disable CS0465 // Introducing a 'Finalize' method can interfere with destructor invocation
using LanlaLor.Services.Localization;
using LanlaLor.UI.Controls;
using LanlaLor.UI.Converters;
using LanlaLor.UI.Converters.ConverterObject;
using LanlaLor.UI.Views.DefaultStates;
using FFImageLoading.Transformations;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanlaLor.UI.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewSubscriptionPage : BasePage
    {
        public NewSubscriptionPage()
        {
            // Creates the controls declared in the XAML; until this runs, the page has no content
            // and its named elements are unset.
            InitializeComponent();
        }
    }
}
