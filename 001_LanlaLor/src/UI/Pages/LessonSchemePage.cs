/*
 * Code-behind for a XAML page whose markup is compiled at build time.
 */
using Xamarin.Forms.Xaml;

namespace LanlaLor.UI.Pages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class LessonSchemePage : BasePage
	{
		public LessonSchemePage()
		{
			// Builds the XAML-defined content, so named elements exist only after this call.
			InitializeComponent();
		}
	}
}
