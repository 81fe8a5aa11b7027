/*
 * Code-behind for a Xamarin.Forms page whose constructor loads its compiled XAML layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanlaLor.UI.Pages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TestResultPage : BasePage
    {
		public TestResultPage ()
		{
			InitializeComponent ();
		}
	}
}
