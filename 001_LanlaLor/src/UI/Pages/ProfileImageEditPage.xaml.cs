/*
 * Code-behind page whose constructor only builds its compiled XAML layout.
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanlaLor.UI.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProfileImageEditPage : BasePage
	{
		public ProfileImageEditPage ()
		{
			// Named XAML elements stay null until this runs.
			InitializeComponent ();
		}
	}
}
