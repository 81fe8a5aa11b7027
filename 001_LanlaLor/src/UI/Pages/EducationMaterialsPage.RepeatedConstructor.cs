/*
 * Gives the XAML-compiled page a constructor that only builds its markup-defined view.
 */
using System.Net.Http;


using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanlaLor.UI.Pages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class EducationMaterialsPage : BasePage
    {
		public EducationMaterialsPage ()
		{
			// Named XAML elements stay null until this call creates them.
			InitializeComponent ();
		}
	}
}
