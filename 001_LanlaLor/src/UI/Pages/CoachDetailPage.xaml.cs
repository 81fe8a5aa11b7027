/*
 * Code-behind for a page whose XAML is compiled at build time; it adds no logic.
 */
using LanlaLor.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DynamicData;

namespace LanlaLor.UI.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CoachDetailPage : BasePage
    {
        public CoachDetailPage()
        {
            // Builds the page from its XAML; fields for named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
