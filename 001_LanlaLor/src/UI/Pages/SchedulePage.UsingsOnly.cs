using LanlaLor.DAL.DataObjects;
using LanlaLor.DAL.Enums;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;

namespace LanlaLor.UI.Pages
{
    public partial class SchedulePage : BasePage
    {
    }
}
