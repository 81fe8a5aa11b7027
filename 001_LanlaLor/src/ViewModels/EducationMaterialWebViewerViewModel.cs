/*
 * Wraps the HTML passed under "HtmlContent" in an HtmlWebViewSource for a web view and takes its
 * heading from "title". YouTube materials arrive here with their Path as the HTML. Without
 * "HtmlContent", WebViewSource stays unset.
 */
using LanlaLor.Helpers;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace LanlaLor.ViewModels
{
    public class EducationMaterialWebViewerViewModel : BaseViewModel
    {
        #region Properties

        public string Title { get => Get<string>(string.Empty); set => Set(value); }

        public HtmlWebViewSource WebViewSource { get => Get<HtmlWebViewSource>(); set => Set(value); }
        #endregion

        #region Methods
        public override Task LoadDataAsync()
        {
            string html;
            if (NavigationParams.TryGetValue("HtmlContent", out html))
            {
                WebViewSource = new HtmlWebViewSource() { Html = html };
            }
            string title;
            if (NavigationParams.TryGetValue("title", out title))
            {
                Title = title;
            }
            return Task.CompletedTask;
        }

        #endregion
    }
}
