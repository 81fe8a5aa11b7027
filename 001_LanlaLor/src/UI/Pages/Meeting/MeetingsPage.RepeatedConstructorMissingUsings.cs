/*
 * Code-behind for a page whose layout comes from build-time-compiled XAML; construction only
 * builds that layout.
 */
using LanlaLor.Models.Meetings;
using LanlaLor.UI.Pages.Fees;
using LanlaLor.ViewModels.Meeting;
using FFImageLoading;
using FFImageLoading.Transformations;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanlaLor.UI.Pages.Meeting
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MeetingsPage : BasePage
	{
		public MeetingsPage()
		{
			// Builds the XAML-defined view tree; named elements from the markup stay null until
			// this runs.
			InitializeComponent();
		}
	}
}
