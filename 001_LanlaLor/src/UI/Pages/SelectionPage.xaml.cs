/*
 * Builds the selection page in code. A header shows the view model's Language and State, and below
 * it a state container swaps between loading, connection-error and a "Normal" form. The form's
 * entries, date picker, buttons and checkbox bind either to SelectionViewModel member names or to
 * dotted paths into Model.PlayerModel on the BindingContext. The delegates layout is created once
 * at construction and placed inside the form later. OnAppearing refreshes PositionsLabel once the
 * form exists.
 */
using System.Linq;
using LanlaLor.UI.Controls;
using LanlaLor.UI.Views.DefaultStates;
using LanlaLor.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace LanlaLor.UI.Pages {
	public partial class SelectionPage : BasePage {
		public SelectionPage ()
		{
			InitializeComponent ();
		}

		/// <summary>
		/// Runs from the constructor. It builds the header, the delegates layout and the state
		/// container, then sets the outer stack as the page content.
		/// </summary>
		void InitializeComponent ()
		{
			StackLayout = new StackLayout ();
			// The guardian rows find the view model's delete command through this name.
			NameScope.SetNameScope (this, new NameScope ());
			NameScope.GetNameScope (this).RegisterName (nameof (StackLayout), StackLayout);

			var languageLabel = new Label ();
			languageLabel.SetBinding (Label.TextProperty, nameof (SelectionViewModel.Language));
			StackLayout.Children.Add (languageLabel);

			var stateLabel = new Label ();
			stateLabel.SetBinding (Label.TextProperty, nameof (SelectionViewModel.State));
			StackLayout.Children.Add (stateLabel);

			// A StackLayout, not a ListView: options added here stack vertically without
			// scrolling or item templates.
			DelegatesLayout = new StackLayout ();
			// DelegatesLayout gets its template and ItemsSource binding here, before the form
			// exists. CreateForm then inserts this same instance, so the delegate list does not
			// depend on when the form is built.
			BindableLayout.SetItemTemplate (DelegatesLayout, CreateDelegateItemTemplate ());
			DelegatesLayout.SetBinding (BindableLayout.ItemsSourceProperty, nameof (SelectionViewModel.SelectedDelegates));

			// The "Normal" condition has no view of its own. Its ContentFunc calls CreateForm to
			// produce one.
			var states = new StateContainer { Conditions = { new LoadingState (), new InternetConnectionErrorState (),
				new StateCondition { State = "Normal", ContentFunc = CreateForm } } };
			states.SetBinding (StateContainer.StateProperty, nameof (SelectionViewModel.State));
			StackLayout.Children.Add (states);

			Content = StackLayout;
		}

		// The form is built when the view model reaches Normal, so the player data filled in while loading shows.
		View CreateForm ()
		{
			var form = new StackLayout { Padding = new Thickness (16) };
			// Field appends to whatever form refers to at the time of the call, because form is a
			// captured local. A null keyboard falls back to Keyboard.Default.
			void Field (string caption, string path, Keyboard keyboard = null)
			{
				var entry = new Entry { Placeholder = caption, Keyboard = keyboard ?? Keyboard.Default };
				entry.SetBinding (Entry.TextProperty, path);
				form.Children.Add (entry);
			}
			// Binds the button's Command to the named view model command and appends it to the
			// current form.
			Button Command (string text, string command)
			{
				var button = new Button { Text = text };
				button.SetBinding (Button.CommandProperty, command);
				form.Children.Add (button);
				return button;
			}
			Field (Translate ("Pages_Selection_PlayerName"), "Model.PlayerModel.Name");
			// With this format, 5 March 2010 is shown as 05.03.2010.
			var birthDate = new DatePicker { Format = "dd.MM.yyyy" };
			birthDate.SetBinding (DatePicker.DateProperty, nameof (SelectionViewModel.BirthDate));
			form.Children.Add (new Label { Text = Translate ("Pages_DateOfBirth") });
			form.Children.Add (birthDate);
			Field (Translate ("Pages_Login_Register_School"), "Model.PlayerModel.SchoolName");
			Field (Translate ("Pages_Selection_Height"), "Model.PlayerModel.Height", Keyboard.Numeric);
			Field (Translate ("Pages_Selection_Weight"), "Model.PlayerModel.Weight", Keyboard.Numeric);
			Field ("Email", "Model.PlayerModel.Email", Keyboard.Email);
			Field (Translate ("Pages_Login_Register_City"), "Model.PlayerModel.CityName");
			Field (Translate ("Pages_Login_Register_Phone"), "Model.PlayerModel.Phone", Keyboard.Telephone);
			Field (Translate ("Pages_Selection_Tournaments"), "Model.PlayerModel.Tournaments");

			Command (Translate ("Pages_Selection_Amplua"), nameof (SelectionViewModel.SelectPositionCommand));
			PositionsLabel = new Label ();
			form.Children.Add (PositionsLabel);

			Command (Translate ("Pages_Selection_Testing"), nameof (SelectionViewModel.SwitchTestsVisibleCommand));
			// Repointing form at a new StackLayout sends the five test fields below into a nested
			// layout. Restoring outerForm afterwards makes the later calls append to the main form
			// again.
			var outerForm = form;
			form = new StackLayout ();
			Field (Translate ("Pages_Selection_Testing1"), nameof (SelectionViewModel.TenMetresFromPlace), Keyboard.Numeric);
			Field (Translate ("Pages_Selection_Testing2"), nameof (SelectionViewModel.ThirteenMetres), Keyboard.Numeric);
			Field (Translate ("Pages_Selection_Testing3"), nameof (SelectionViewModel.TenMetres), Keyboard.Numeric);
			Field (Translate ("Pages_Selection_Testing4"), nameof (SelectionViewModel.LongJump), Keyboard.Numeric);
			Field (Translate ("Pages_Selection_Testing5"), nameof (SelectionViewModel.HighJump), Keyboard.Numeric);
			// Only the nested test fields are hidden by TestsVisible. The button that binds
			// SwitchTestsVisibleCommand stays in the outer form.
			form.SetBinding (IsVisibleProperty, nameof (SelectionViewModel.TestsVisible));
			outerForm.Children.Add (form);
			form = outerForm;

			form.Children.Add (new Label { Text = Translate ("Pages_Selection_Delegates") });
			form.Children.Add (DelegatesLayout);
			Command (Translate ("Pages_Selection_AddDelegate"), nameof (SelectionViewModel.AddDelegateCommand));

			Command (Translate ("Pages_Selection_File"), nameof (SelectionViewModel.PickFileCommand));
			var fileName = new Label ();
			fileName.SetBinding (Label.TextProperty, nameof (SelectionViewModel.FileName));
			form.Children.Add (fileName);

			var terms = new CheckBox ();
			terms.SetBinding (CheckBox.IsCheckedProperty, nameof (SelectionViewModel.AcceptRegisterTerms));
			form.Children.Add (new StackLayout { Orientation = StackOrientation.Horizontal,
				Children = { terms, new Label { Text = Translate ("Pages_Selection_RegisterTerms") } } });

			Command (Translate ("Pages_Selection_Send"), nameof (SelectionViewModel.SendCommand));
			// Only the form scrolls. The Language and State labels stay above it, outside the
			// ScrollView.
			return new ScrollView { Content = form };
		}

		// Positions are chosen on SelectionAmplua, which changes the same Position objects; shown again on return.
		protected override void OnAppearing ()
		{
			base.OnAppearing ();
			// PositionsLabel stays null until CreateForm has run. Positions may also be null, so
			// both are checked. For example, positions A, B and C with A and C selected give "A,
			// C".
			if (PositionsLabel != null && BindingContext is SelectionViewModel vm && vm.Positions != null)
				PositionsLabel.Text = string.Join (", ", vm.Positions.Where (x => x.IsSelected).Select (x => x.Name));
		}
		
		/// <summary>
		/// Also registered by name in the page's name scope.
		/// </summary>
		private StackLayout StackLayout;
		private StackLayout DelegatesLayout;
		/// <summary>
		/// Assigned only in CreateForm.
		/// </summary>
		private Label PositionsLabel;
	}
}
