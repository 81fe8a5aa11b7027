using LanlaLor.Services.Donate;
using LanlaLor.State;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using LanlaLor.Models;
using LanlaLor.UI.ViewModels;
using LanlaLor.DependencyService;

namespace LanlaLor.UI.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DonatePage : BasePage
    {
        public DonatePage()
        {
            // Builds the XAML; item buttons reach PayCommand through the page's BindingContext via
            // the x:Name "ListView".
            InitializeComponent();
        }
    }
}
