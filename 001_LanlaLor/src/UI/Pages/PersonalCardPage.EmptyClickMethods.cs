using LanlaLor.DAL.Classes;
using LanlaLor.DAL.Services;
using LanlaLor.Enums;
using LanlaLor.ViewModels;
using Rg.Plugins.Popup.Services;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanlaLor.UI.Pages
{
#pragma warning disable CS0618
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PersonalCardPage : BasePage
    {
        #region Button ClickMethods
        #endregion ClickMethods
    }

#pragma warning restore CS0618
}
