using LanlaLor.DAL.DataObject;
using LanlaLor.DAL.Service;
using LanlaLor.ViewModels;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.CommunityToolkit.UI.Views.Options;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace LanlaLor.UI.Pages;
[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class SelectionPage : BasePage
{
}
