/*
 * Code-behind for a XAML page compiled at build time, inheriting BasePage.
 */
using LanlaLor.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanlaLor.UI.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomeworkDetailInfoPage : BasePage
    {
        public HomeworkDetailInfoPage()
        {
            // Creates the controls declared in XAML.
            InitializeComponent();
        }
    }
}
