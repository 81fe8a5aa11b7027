/*
 * Code-behind for a XAML-compiled page whose constructor only builds the UI declared in its
 * markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanlaLor.UI.Pages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class EducationMaterialSlidePage : BasePage
	{
		
		public EducationMaterialSlidePage()
		{
			InitializeComponent();
		}
	}
}
