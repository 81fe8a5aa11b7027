/*
 * Page that only loads its compiled XAML layout and adds no logic of its own.
 */
using LanlaLor.UI.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Microsoft.AppCenter.Analytics;

namespace LanlaLor.UI.Pages
{
	[XamlCompilationAttribute(XamlCompilationOptions.Compile)]
	public partial class DonatePayPage : BasePage
	{
		public DonatePayPage()
		{
			// Named XAML element fields stay null until this runs.
			InitializeComponent();
		}
	}
}
