/*
 * Code-behind for a XAML page whose markup is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace LanlaLor.UI.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SchoolPartnersPage : BasePage
    {
        public SchoolPartnersPage()
        {
            // Builds the controls declared in the page's XAML markup.
            InitializeComponent();
        }      
    }
}
