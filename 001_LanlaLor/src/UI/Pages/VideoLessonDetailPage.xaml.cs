/*
 * Code-behind for a compiled-XAML page derived from BasePage, loading its markup on construction.
 */
using LanlaLor.UI.Converters;
using Xamarin.Forms ;
using Xamarin.Forms.Xaml;

namespace LanlaLor.UI.Pages
{	
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class VideoLessonDetailPage : BasePage
	{
		public VideoLessonDetailPage ()
		{
			InitializeComponent ();
		}
	}
}
