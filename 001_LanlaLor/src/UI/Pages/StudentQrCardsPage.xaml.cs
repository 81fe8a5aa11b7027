/*
 * Xamarin.Forms page code-behind whose only work is building its build-time-compiled XAML layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanlaLor.UI.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class StudentQrCardsPage : BasePage
    {
        public StudentQrCardsPage()
        {
            // Without this call, none of the controls declared in the XAML get created.
            InitializeComponent();
        }
    }
}
