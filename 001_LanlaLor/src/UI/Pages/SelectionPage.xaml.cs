using LanlaLor.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanlaLor.UI.Pages {
	public partial class SelectionPage : BasePage {
		void InitializeComponent ()
		{
			StackLayout = new StackLayout ();

			var languageLabel = new Label ();
			// The binding path resolves against the page's BindingContext, so these labels stay
			// empty unless that context exposes a Language property.
			languageLabel.SetBinding (Label.TextProperty, nameof (SelectionViewModel.Language));
			StackLayout.Children.Add (languageLabel);

			var stateLabel = new Label ();
			stateLabel.SetBinding (Label.TextProperty, nameof (SelectionViewModel.State));
			StackLayout.Children.Add (stateLabel);

			// Despite its name, this is a StackLayout, not a ListView; options added here stack
			// vertically without scrolling or item templates.
			ListView = new StackLayout ();
			StackLayout.Children.Add (ListView);

			Content = StackLayout;
		}
		
		private StackLayout StackLayout;
		private StackLayout ListView;
	}
}
