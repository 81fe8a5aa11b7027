using LanlaLor.DAL.DataObjects;
using LanlaLor.DAL.Enums;
using LanlaLor.UI.DetailsPopups;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;

namespace LanlaLor.UI.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SchedulePage : BasePage
    {
    }
}
