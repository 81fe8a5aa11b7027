using System.Runtime.CompilerServices;

using LanlaLor.DAL.DataObjects;
using LanlaLor.UI.Pages.PopUp;

using MediaManager;
using MediaManager.Media;
using MediaManager.Player;

using Microsoft.AppCenter.Analytics;

using Plugin.DownloadManager;
using Plugin.DownloadManager.Abstractions;
using Plugin.Settings;

using Rg.Plugins.Popup.Services;

using Xamarin.CommunityToolkit.Markup;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanlaLor.UI.Pages
{
    [XamlFilePath("UI\\Pages\\HomeworkPage.xaml")]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomeworkPage : BasePage
    {
    }
}
