/*
 * A BasePage subclass whose constructor only loads the controls declared in its compiled XAML
 * markup.
 */
using LanlaLor.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanlaLor.UI.Pages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class IXRITORSubscriptionPayPage : BasePage
	{
		public IXRITORSubscriptionPayPage()
		{
			InitializeComponent();
		}
	}
}
