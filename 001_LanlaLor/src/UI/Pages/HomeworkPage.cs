/*
 * Builds and drives the homework list page: item cells are assembled in code instead of XAML, and
 * tap handlers collapse the expanded items. LoadHomeworkTemplate creates one ViewCell per
 * homework. Its controls bind to the homework item, while commands are read from the page view
 * model through MainGrid's BindingContext, so each command receives the tapped homework as its
 * parameter. Translate and FindStyle supply localized text and styles while the template is built,
 * and OnBindingContextChanged passes the page's context on to _canAddFile.
 */
using System;
using System.Threading.Tasks;
using LanlaLor.Services.Localization;
using LanlaLor.UI.Converters.ConverterObject;
using LanlaLor.UI.Helpers;
using LanlaLor.UI.Styles;
using LanlaLor.ViewModels;
using FFImageLoading.Svg.Forms;
using FFImageLoading.Transformations;
using Xamarin.Essentials;
using Xamarin.Forms;
using ValueConverters = LanlaLor.UI.Converters.Converters;
using Style = Xamarin.Forms.Style;

namespace LanlaLor.UI.Pages
{
	public partial class HomeworkPage : BasePage
	{
		/// <summary>
		/// Gives _canAddFile the page's BindingContext only when it has none of its own, so a
		/// context set on it elsewhere is never overwritten by a later page context change.
		/// </summary>
		protected override void OnBindingContextChanged()
		{
			base.OnBindingContextChanged();

			if (_canAddFile.BindingContext == null)
			{
				_canAddFile.BindingContext = this.BindingContext;
			}
		}

		/// <summary>
		/// Collapses all homework items by clearing HomeworkListItemVisible on each one; the update
		/// is posted to the main thread because those flags can drive visible UI.
		/// </summary>
		private void GestureRecognizer_OnTapped(object sender, EventArgs e)
		{
			Device.BeginInvokeOnMainThread(() =>
			{
				ViewModel.Homeworks.ForEach(q => q.HomeworkListItemVisible = false);
			});
		}

		/// <summary>
		/// Does the same collapse as the event handler but runs synchronously on the caller's
		/// thread and returns an already completed task.
		/// </summary>
		private Task TapGestureRecognizer_OnTapped_1(object sender)
		{
			ViewModel.Homeworks.ForEach(q => q.HomeworkListItemVisible = false);
			return Task.CompletedTask;
		}

		/// <summary>
		/// Returns a fresh cell tree on each call. Item data binds against the cell's
		/// BindingContext, while every command binds to "BindingContext.X" on MainGrid so that it
		/// reaches the page view model rather than the item.
		/// </summary>
		private object LoadHomeworkTemplate()
		{
			var cell = new ViewCell();
			var frame = new Frame { StyleId = "HomeworkFrame", Style = FindStyle("ListItemStyle") };

			// A private name scope for the cell registers the frame as "HomeworkFrame", so name
			// lookups inside this cell resolve to this cell's frame and not to a frame in another
			// cell.
			var nameScope = new Xamarin.Forms.Internals.NameScope();
			Xamarin.Forms.Internals.NameScope.SetNameScope(cell, nameScope);
			((Xamarin.Forms.Internals.INameScope)nameScope).RegisterName("HomeworkFrame", frame);

			var content = new StackLayout();
			var selectTap = new TapGestureRecognizer();
			// The "." parameter binding hands the whole homework item to SelectedHomeworkCommand,
			// so the command knows which entry was tapped.
			selectTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.SelectedHomeworkCommand", source: MainGrid));
			selectTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
			content.GestureRecognizers.Add(selectTap);

			var details = new StackLayout { Margin = new Thickness(10, 10, 0, 0) };

			var titleRow = new StackLayout { Orientation = StackOrientation.Horizontal };
			var titleLabel = new Label
			{
				FontAttributes = FontAttributes.Bold,
				FontSize = 17,
				LineBreakMode = LineBreakMode.WordWrap,
				TextColor = Color.Black
			};
			titleLabel.SetBinding(Label.TextProperty, new Binding("Title"));
			titleRow.Children.Add(titleLabel);

			var newIcon = new SvgCachedImage
			{
				HeightRequest = 40,
				HorizontalOptions = LayoutOptions.EndAndExpand,
				Source = (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("resource://LanlaLor.Resources.new-icon.png"),
				VerticalOptions = LayoutOptions.Center,
				WidthRequest = 40
			};
			// IsOverdueConverter with parameter "true" controls whether the icon shows. The same
			// converter and parameter also govern the checkbox and the upload button, while
			// "false" governs the out-of-date label.
			newIcon.SetBinding(VisualElement.IsVisibleProperty, new Binding(".", converter: ValueConverters.IsOverdueConverter, converterParameter: "true"));
			newIcon.Transformations.Add(new TintTransformation { EnableSolidColor = true, HexColor = MainStyle.ColorAccentHex });
			var deleteTap = new TapGestureRecognizer();
			// Tapping this icon runs DeleteFileCommand with the homework item as its parameter.
			deleteTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.DeleteFileCommand", source: MainGrid));
			deleteTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
			newIcon.GestureRecognizers.Add(deleteTap);
			titleRow.Children.Add(newIcon);
			details.Children.Add(titleRow);

			var groupRow = new StackLayout { Orientation = StackOrientation.Horizontal };
			// The group line is a single label: a translated prefix, a literal space, then the
			// bound GroupName span.
			var groupText = new FormattedString();
			groupText.Spans.Add(new Span { Text = Translate("Pages_Homework_Group") });
			groupText.Spans.Add(new Span { Text = " " });
			var groupName = new Span();
			groupName.SetBinding(Span.TextProperty, new Binding("GroupName"));
			groupText.Spans.Add(groupName);
			groupRow.Children.Add(new Label { TextColor = Color.Black, FormattedText = groupText });
			details.Children.Add(groupRow);

			var dateRow = new StackLayout { Orientation = StackOrientation.Horizontal };
			dateRow.Children.Add(new Label { Text = Translate("Pages_Homework_CreateDate"), TextColor = Color.Black });
			var dateLabel = new Label { TextColor = Color.Black };
			// The "{0:D}" parameter asks ToTitleCaseConverter for the long date pattern of the
			// current culture.
			dateLabel.SetBinding(Label.TextProperty, new Binding("Date", converter: ValueConverters.ToTitleCaseConverter, converterParameter: "{0:D}"));
			dateRow.Children.Add(dateLabel);
			details.Children.Add(dateRow);

			var endDateLabel = new Label { TextColor = Color.Gray };
			// The NullConverter markup extension is turned into a converter through
			// ProvideValue(null), which maps a null EndDate to hidden and any other value to
			// visible.
			var endDateVisibility = new NullConverter { IsNullValue = "False", IsNotNullValue = "True" };
			endDateLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("EndDate", converter: (IValueConverter)endDateVisibility.ProvideValue(null)));
			// The translated text serves as the format string, so it is expected to hold a
			// placeholder for EndDate.
			endDateLabel.SetBinding(Label.TextProperty, new Binding("EndDate", stringFormat: Translate("Pages_Homework_EndDate")));
			details.Children.Add(endDateLabel);

			var outOfDateLabel = new Label { Text = Translate("Pages_Homework_OutOfDate"), TextColor = Color.Red };
			outOfDateLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding(".", converter: ValueConverters.IsOverdueConverter, converterParameter: "false"));
			details.Children.Add(outOfDateLabel);

			details.Children.Add(new Label { Text = Translate("Pages_Homework_Description"), TextColor = Color.Black });

			var descriptionLabel = new Label
			{
				FontAttributes = Device.RuntimePlatform == Device.iOS ? FontAttributes.None : (FontAttributes)Label.FontAttributesProperty.DefaultValue,
				TextColor = Color.Black,
				TextType = TextType.Html
			};
			descriptionLabel.SetBinding(Label.TextProperty, new Binding("Text"));
			details.Children.Add(descriptionLabel);

			var completedRow = new StackLayout { Margin = new Thickness(-6, 0, 0, 5), Orientation = StackOrientation.Horizontal };
			var completedCheckBox = new CheckBox { Margin = new Thickness(0, -2, -10, 0) };
			// The two-way binding writes the user's tick back to IsCompleted, and the behavior
			// below also runs IsCompletedChangedCommand on each CheckedChanged event with the item
			// as its parameter.
			completedCheckBox.SetBinding(CheckBox.IsCheckedProperty, new Binding("IsCompleted", BindingMode.TwoWay));
			completedCheckBox.SetBinding(VisualElement.IsVisibleProperty, new Binding(".", converter: ValueConverters.IsOverdueConverter, converterParameter: "true"));
			var completedBehavior = new EventToCommandBehavior();
			completedBehavior.SetBinding(EventToCommandBehavior.CommandProperty, new Binding("BindingContext.IsCompletedChangedCommand", source: MainGrid));
			completedBehavior.SetBinding(EventToCommandBehavior.CommandParameterProperty, new Binding("."));
			completedBehavior.SetValue(EventToCommandBehavior.EventNameProperty, "CheckedChanged");
			completedCheckBox.Behaviors.Add(completedBehavior);
			completedRow.Children.Add(completedCheckBox);
			var completedLabel = new Label
			{
				Margin = new Thickness(5, 0, 0, 0),
				FontAttributes = FontAttributes.Bold,
				TextColor = Color.Black,
				VerticalOptions = LayoutOptions.Center
			};
			// The parameter holds two localization keys separated by a comma, one for the
			// completed state and one for the not-completed state.
			completedLabel.SetBinding(Label.TextProperty, new Binding("IsCompleted", converter: ValueConverters.HomeworkToOrNotDoText, converterParameter: "Pages_Homework_Completed,Pages_Homework_NotCompleted"));
			completedRow.Children.Add(completedLabel);
			details.Children.Add(completedRow);

			var requiredFileLabel = new Label { FontSize = 12, Text = Translate("Pages_Homework_RequiredFile"), TextColor = Color.Gray };
			requiredFileLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsRequiredAnswerFile"));
			details.Children.Add(requiredFileLabel);

			var materialsLabel = new Label { Text = Translate("Pages_Homework_Materials"), TextColor = Color.Black };
			// CheckArrayHasItem hides the heading and its list together when UploadedFilesFullInfo
			// has no entries, so an empty section takes no space.
			materialsLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("UploadedFilesFullInfo", converter: ValueConverters.CheckArrayHasItem));
			details.Children.Add(materialsLabel);

			var materialsList = new StackLayout { BackgroundColor = MainStyle.WhiteColor };
			materialsList.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("UploadedFilesFullInfo"));
			materialsList.SetBinding(VisualElement.IsVisibleProperty, new Binding("UploadedFilesFullInfo", converter: ValueConverters.CheckArrayHasItem));
			// The frame is passed to the file item template as an argument when that template is
			// built.
			BindableLayout.SetItemTemplate(materialsList, CreateUploadedFileTemplate(frame));
			details.Children.Add(materialsList);

			var clientFilesLabel = new Label { Text = Translate("Pages_Homework_Client_UploadFiles"), TextColor = Color.Black };
			clientFilesLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("UploadedByClientFilesFullInfo", converter: ValueConverters.CheckArrayHasItem));
			details.Children.Add(clientFilesLabel);

			var clientFilesList = new StackLayout { BackgroundColor = MainStyle.WhiteColor };
			clientFilesList.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("UploadedByClientFilesFullInfo"));
			clientFilesList.SetBinding(VisualElement.IsVisibleProperty, new Binding("UploadedByClientFilesFullInfo", converter: ValueConverters.CheckArrayHasItem));
			BindableLayout.SetItemTemplate(clientFilesList, CreateClientFileTemplate(frame));
			details.Children.Add(clientFilesList);

			var commentsLabel = new Label { Text = Translate("Pages_Homework_TeacherComment"), TextColor = Color.Black };
			// Teacher comments use the same show-only-when-non-empty rule as the file lists, with
			// a plain text item template.
			commentsLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("Comments", converter: ValueConverters.CheckArrayHasItem));
			details.Children.Add(commentsLabel);

			var commentsList = new StackLayout { BackgroundColor = MainStyle.WhiteColor, VerticalOptions = LayoutOptions.StartAndExpand };
			commentsList.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("Comments"));
			commentsList.SetBinding(VisualElement.IsVisibleProperty, new Binding("Comments", converter: ValueConverters.CheckArrayHasItem));
			BindableLayout.SetItemTemplate(commentsList, CreateTextItemTemplate());
			details.Children.Add(commentsList);

			content.Children.Add(details);

			var uploadButton = new Button
			{
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				Style = FindStyle("BigButton"),
				Text = Translate("UploadFile"),
				WidthRequest = 400
			};
			uploadButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.UploadFileCommand", source: MainGrid));
			uploadButton.SetBinding(Button.CommandParameterProperty, new Binding("."));
			// The upload button follows the same overdue rule as the new icon and the checkbox,
			// and it sends the item to UploadFileCommand.
			uploadButton.SetBinding(VisualElement.IsVisibleProperty, new Binding(".", converter: ValueConverters.IsOverdueConverter, converterParameter: "true"));
			content.Children.Add(uploadButton);

			frame.Content = content;
			cell.View = frame;
			return cell;
		}

		/// <summary>
		/// Looks up localized text through the TExtension markup extension, called with no service
		/// provider, so it runs at template build time and not at XAML load.
		/// </summary>
		private static string Translate(string key)
		{
			return (string)new TExtension { Key = key }.ProvideValue(null);
		}

		/// <summary>
		/// Looks in the page's own resources first and falls back to the application resources. The
		/// cast fails when the entry is not a Style.
		/// </summary>
		private Style FindStyle(string key)
		{
			if (Resources != null && Resources.TryGetValue(key, out var style))
			{
				return (Style)style;
			}

			// The application dictionary is read with its indexer, so a key found in neither
			// dictionary is not returned as null.
			return (Style)Application.Current.Resources[key];
		}
	}
}
