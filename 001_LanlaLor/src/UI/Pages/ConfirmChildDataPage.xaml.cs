/*
 * Defines a page whose layout comes from XAML compiled at build time; constructing it only builds
 * that markup.
 */
using System.Runtime.CompilerServices;
using LanlaLor.Services.Localization;
using LanlaLor.UI.Converters;
using LanlaLor.UI.Styles;
using LanlaLor.UI.Views.DefaultStates;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Xaml.Internals;

namespace LanlaLor.UI.Pages {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ConfirmChildDataPage : BasePage {

		public ConfirmChildDataPage() {
			// Builds the controls declared in XAML; anything touching them must run after this.
			this.InitializeComponent();
		}
	}
}
