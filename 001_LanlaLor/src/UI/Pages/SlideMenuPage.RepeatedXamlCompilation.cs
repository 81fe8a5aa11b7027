using LanlaLor.Services.Authentication;
using LanlaLor.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanlaLor.UI.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SlideMenuPage : BasePage
    {
    }
}
