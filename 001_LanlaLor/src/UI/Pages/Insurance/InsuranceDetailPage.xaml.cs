/*
 * Code-behind for a Xamarin.Forms page derived from BasePage; its constructor only loads the
 * page's XAML-compiled layout.
 */
using LanlaLor.UI.Views.DefaultStates;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanlaLor.UI.Pages.Insurance
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InsuranceDetailPage : BasePage
    {
        public InsuranceDetailPage()
        {
            // Builds the controls declared in the XAML, so fields for named elements stay null
            // until this runs.
            InitializeComponent();
        }
    }
}
