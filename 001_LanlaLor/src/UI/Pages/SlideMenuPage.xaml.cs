/*
 * Shows a thumbnail image and swaps its source whenever an UpdateThumbnail message carrying a URI
 * string arrives on the event bus.
 */
using LanlaLor.Helpers;
using System;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace LanlaLor.UI.Pages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SlideMenuPage : BasePage
	{
		public SlideMenuPage ()
		{
            On<iOS>().SetUseSafeArea(false);

            this.InitializeComponent ();

            EventBus.Subscribe(this, Consts.UpdateThumbnail, (string x) => {
                // With caching off, the image is downloaded again each time rather than served
                // from cache.
                ThumbnailImage.Source = new UriImageSource { Uri = new Uri(x), CachingEnabled = false };
            });
        }
	}
}
