/*
 * Page class whose only work is building its XAML layout, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanlaLor.UI.Pages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class NotificationDetailPage : BasePage
	{
		public NotificationDetailPage()
		{
			InitializeComponent();
		}
	}
}
