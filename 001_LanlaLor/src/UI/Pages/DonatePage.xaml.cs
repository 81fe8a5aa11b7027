/*
 * A page whose only work is building the controls declared in its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanlaLor.UI.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DonatePage : BasePage
    {
        public DonatePage()
        {
            // Loads the compiled XAML layout; without this call the page shows no content.
            InitializeComponent();
        }
    }
}
