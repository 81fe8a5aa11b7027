/*
 * Turns a "url" navigation parameter into what the homework viewer shows. On Android it allows
 * orientation changes and exposes the address as Url. On iOS it formats the address into the Html
 * template instead. On any other platform neither property is set.
 */
using System.Threading.Tasks;
using LanlaLor.Helpers;

namespace LanlaLor.ViewModels
{
    class HomeworkWebViewerViewModel : BaseViewModel
    {
        public string Url
        {
            get => Get<string>();
            set => Set(value);
        }

        public string Html
        {
            get => Get<string>();
            set => Set(value);
        }

        public override Task LoadDataAsync()
        {
            // Without a "url" parameter nothing is set, and the task still completes at once.
            if (NavigationParams.TryGetValue("url", out string url))
            {
                if (Xamarin.Forms.Device.RuntimePlatform == Xamarin.Forms.Device.Android)
                {
                    EventBus.Send(Consts.AllowChangeOrientation, null, true);
                    Url = url;
                }

                if (Xamarin.Forms.Device.RuntimePlatform == Xamarin.Forms.Device.iOS)
                    Html = string.Format(Consts.HomeworkVideoFromHtml, url);
            }

            return Task.CompletedTask;
        }
    }
}
