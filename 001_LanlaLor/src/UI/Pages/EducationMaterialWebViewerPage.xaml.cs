/*
 * Code-behind for a page derived from BasePage, whose constructor only builds the controls
 * declared in its build-time-compiled XAML.
 */
using LanlaLor.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanlaLor.UI.Pages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class EducationMaterialWebViewerPage : BasePage
	{
		public EducationMaterialWebViewerPage()
		{
			InitializeComponent();
		}
	}
}
