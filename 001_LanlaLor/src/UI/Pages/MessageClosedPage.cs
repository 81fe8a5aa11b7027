/*
 * Code-behind for a compiled XAML page that only loads its markup in the constructor and inherits
 * everything else from BasePage.
 */
using LanlaLor.Services.Localization;
using LanlaLor.UI.Styles;
using LanlaLor.ViewModels;
using FFImageLoading.Svg.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanlaLor.UI.Pages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MessageClosedPage : BasePage
	{
		public MessageClosedPage()
		{
			InitializeComponent ();
		}
	}
}
