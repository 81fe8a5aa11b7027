/*
 * Shows one news item passed under "News", with a selected image that starts as the item's main
 * image. Tapping an image makes it the selected one. Every navigation in the web view is
 * cancelled.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using LanlaLor.DAL.DataObjects;
using LanlaLor.Helpers;
using Xamarin.Forms;

namespace LanlaLor.ViewModels
{
    class NewsDetailViewModel : BaseViewModel
    {
        public ICommand NavigatingCommand => MakeRelayCommand(NavigatingAction);

        public ICommand TapImageCommand => MakeRelayCommand(TapImageAction);

        public string SelectedImage
        {
            get => Get<string>();
            set => Set(value);
        }

        private Task TapImageAction(object obj)
        {
            // The tapped item's text is used as the image path.
            SelectedImage = obj.ToString();
            return Task.CompletedTask;
        }

        private Task NavigatingAction(object obj)
        {
            if (obj is WebNavigatingEventArgs args)
            {
                // Cancelling keeps the web view on the rendered article instead of following links
                // inside it.
                args.Cancel = true;
            }
            return Task.CompletedTask;
        }

        public NewsObject News
        {
            get => Get<NewsObject>();
            set => Set(value);
        }

        public override Task LoadDataAsync()
        {
            // Without a "News" parameter neither News nor SelectedImage is set.
            if (NavigationParams.TryGetValue("News", out NewsObject news))
            {
                News = news;
                SelectedImage = News?.MainImagePath;
            }
            
            return Task.CompletedTask;
        }
    }
}
