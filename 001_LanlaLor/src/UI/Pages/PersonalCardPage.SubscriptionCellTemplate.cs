/*
 * Builds in code the list cell that shows one subscription on the personal card page. The cell has
 * a header with a tinted icon and a price tag with the sum, text rows for name, period and
 * validity, a badge for future subscriptions, and rows for group, school and a visit link. Below
 * them sit a state icon row and a credit panel with a pay button. Most values bind to the whole
 * item ("." ) through a converter. The visit link and pay button instead reach commands on the
 * binding context of the element given to the constructor, and pass the item as the command
 * parameter.
 */
using LanlaLor.DAL.DataObjects;
using LanlaLor.Services.Localization;
using LanlaLor.UI.Styles;
using LanlaLor.ViewModels;
using FFImageLoading.Forms;
using FFImageLoading.Svg.Forms;
using FFImageLoading.Transformations;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ValueConverters = LanlaLor.UI.Converters.Converters;
using Style = Xamarin.Forms.Style;

namespace LanlaLor.UI.Pages
{
	public partial class PersonalCardPage : BasePage
	{
		private sealed class SubscriptionCellTemplate
		{
			/// <summary>
			/// Element whose BindingContext holds the page-level commands. A cell's own binding
			/// context is the subscription item, so those commands cannot be reached by a plain
			/// path.
			/// </summary>
			private readonly Element referenceSource;

			public SubscriptionCellTemplate(Element referenceSource)
			{
				this.referenceSource = referenceSource;
			}

			/// <summary>
			/// Every call creates a new style, a new view tree and a new ViewCell, so no views are
			/// shared between cells. Bindings start resolving only once a binding context is set on
			/// the cell.
			/// </summary>
			internal object LoadDataTemplate()
			{
				// The labels below get this style explicitly. Their own local values override its
				// setters, so validTillLabel ends up at size 12 instead of 18.
				var labelStyle = new Style(typeof(Label))
				{
					Setters =
					{
						new Setter { Property = Label.TextColorProperty, Value = Color.Gray },
						new Setter { Property = Label.FontSizeProperty, Value = 18d },
						new Setter { Property = View.MarginProperty, Value = new Thickness(35, 10, 0, 0) }
					}
				};

				var content = new StackLayout { Margin = new Thickness(0, 10, 0, 10) };
				content.Resources = new ResourceDictionary { { "Label", labelStyle } };

				var headerGrid = new Grid
				{
					Margin = new Thickness(35, 0, 10, 0),
					ColumnDefinitions =
					{
						new ColumnDefinition { Width = GridLength.Star },
						new ColumnDefinition { Width = GridLength.Auto }
					}
				};

				// The SVG icon has no fixed source; the converter gets the whole item and chooses
				// the image for it.
				var subscriptionImage = CreateTintedImage();
				subscriptionImage.Margin = new Thickness(0, 20, 20, 5);
				subscriptionImage.HeightRequest = 60;
				subscriptionImage.HorizontalOptions = LayoutOptions.Start;
				subscriptionImage.SetBinding(CachedImage.SourceProperty, new Binding(".", converter: ValueConverters.SubscriptionImageConverter));
				subscriptionImage.VerticalOptions = LayoutOptions.Center;
				subscriptionImage.WidthRequest = 60;
				headerGrid.Children.Add(subscriptionImage);

				var priceImage = CreateTintedImage();
				priceImage.HeightRequest = 50;
				priceImage.HorizontalOptions = LayoutOptions.End;
				priceImage.Source = FromResource("resource://LanlaLor.Resources.pricelabel.svg");
				priceImage.VerticalOptions = LayoutOptions.Center;
				priceImage.WidthRequest = 140;
				// The price tag goes in the same cell (0, 0) as the icon, but aligned End, so it
				// sits at the right edge of the star column.
				headerGrid.Children.Add(priceImage, 0, 0);

				var sumLabel = new Label
				{
					Margin = new Thickness(0, 18, 0, 0),
					FontSize = 16,
					HeightRequest = 45,
					HorizontalOptions = LayoutOptions.End,
					TextColor = Color.Black,
					VerticalOptions = LayoutOptions.Center,
					WidthRequest = 85
				};
				sumLabel.SetBinding(Label.TextProperty, new Binding(".", converter: ValueConverters.SubscriptionSumAsStringConverter));
				// Added after the price image in the same cell and also aligned End, so the sum is
				// drawn on top of the price tag. Its width of 85 and top margin of 18 place the
				// text inside the 140 by 50 tag.
				headerGrid.Children.Add(sumLabel, 0, 0);
				content.Children.Add(headerGrid);

				var nameLabel = new Label { Style = labelStyle };
				nameLabel.SetBinding(Label.TextProperty, new Binding(".", converter: ValueConverters.SubscriptionNameConverter));
				content.Children.Add(nameLabel);

				var periodLabel = new Label { Style = labelStyle };
				periodLabel.SetBinding(Label.TextProperty, new Binding(".", converter: ValueConverters.SubscriptionTimePeriodAsStringConverter));
				// The colour binding is a local value, so it overrides the Gray setter of
				// labelStyle. The period text can therefore change colour per item.
				periodLabel.SetBinding(Label.TextColorProperty, new Binding(".", converter: ValueConverters.SubscriptionTimePeriodColorConverter));
				content.Children.Add(periodLabel);

				var validTillLabel = new Label { FontSize = 12, Style = labelStyle, TextColor = Color.Gray };
				validTillLabel.SetBinding(Label.TextProperty, new Binding(".", converter: ValueConverters.SubscriptionValidTillConverter));
				content.Children.Add(validTillLabel);

				var futureGrid = new Grid
				{
					Margin = new Thickness(35, 5, 0, 0),
					HeightRequest = 30,
					HorizontalOptions = LayoutOptions.Start
				};
				// The whole badge, meaning the rounded frame and its text, shows only when the
				// item's IsFuture is true.
				futureGrid.SetBinding(VisualElement.IsVisibleProperty, "IsFuture");
				var futureLabel = new Label
				{
					Margin = new Thickness(10, 0),
					Text = Translate(new TLocExtension { Key = "Pages_Subscription_ForTheFuture" }),
					TextColor = Color.White,
					VerticalOptions = LayoutOptions.Center
				};
				futureGrid.Children.Add(new Frame
				{
					Padding = new Thickness(0),
					BackgroundColor = Color.FromRgb(91, 192, 222),
					CornerRadius = 5,
					Content = futureLabel
				});
				content.Children.Add(futureGrid);

				// Three rows, each with an Auto icon column and a Star text column: group in row
				// 0, school in row 1 and the visit link in row 2.
				var infoGrid = new Grid
				{
					Margin = new Thickness(0, 15, 0, 0),
					ColumnDefinitions =
					{
						new ColumnDefinition { Width = GridLength.Auto },
						new ColumnDefinition { Width = GridLength.Star }
					},
					RowDefinitions =
					{
						new RowDefinition { Height = GridLength.Auto },
						new RowDefinition { Height = GridLength.Auto },
						new RowDefinition { Height = GridLength.Auto }
					}
				};

				var groupIcon = CreateTintedImage();
				groupIcon.Margin = new Thickness(35, 0, 0, 0);
				groupIcon.Source = FromResource("resource://LanlaLor.Resources.subscription_group.svg");
				groupIcon.VerticalOptions = LayoutOptions.Center;
				groupIcon.WidthRequest = 30;
				infoGrid.Children.Add(groupIcon);

				var groupLabel = new Label
				{
					Margin = new Thickness(10),
					FontSize = 14,
					TextColor = MainStyle.BlackColor,
					VerticalOptions = LayoutOptions.Center
				};
				groupLabel.SetBinding(Label.TextProperty, "Group");
				infoGrid.Children.Add(groupLabel, 1, 0);

				var locationIcon = CreateTintedImage();
				locationIcon.Margin = new Thickness(35, 0, 0, 0);
				locationIcon.HeightRequest = 30;
				locationIcon.Source = FromResource("resource://LanlaLor.Resources.location.svg");
				locationIcon.VerticalOptions = LayoutOptions.Center;
				locationIcon.WidthRequest = 30;
				infoGrid.Children.Add(locationIcon, 0, 1);

				var schoolLabel = new Label
				{
					Margin = new Thickness(10),
					FontSize = 14,
					TextColor = MainStyle.BlackColor,
					VerticalOptions = LayoutOptions.Center
				};
				schoolLabel.SetBinding(Label.TextProperty, "School");
				infoGrid.Children.Add(schoolLabel, 1, 1);

				var visitIcon = CreateTintedImage();
				visitIcon.Margin = new Thickness(35, 0, 0, 0);
				visitIcon.HeightRequest = 30;
				visitIcon.Source = FromResource("resource://LanlaLor.Resources.clipboard-list-solid.svg");
				visitIcon.VerticalOptions = LayoutOptions.Center;
				visitIcon.WidthRequest = 30;
				infoGrid.Children.Add(visitIcon, 0, 2);

				var visitLabel = new Label
				{
					Margin = new Thickness(10),
					FontSize = 14,
					Text = Translate(new TExtension { Key = "Page_SubscriptionVisit_Title" }),
					TextColor = MainStyle.LinkColor,
					VerticalOptions = LayoutOptions.Center
				};
				var visitTap = new TapGestureRecognizer();
				// The source is referenceSource, so the path is resolved against that element and
				// ShowVisitCommand is taken from its BindingContext. The next line sends the
				// subscription item itself as the parameter.
				visitTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.ShowVisitCommand", source: referenceSource));
				visitTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
				visitLabel.GestureRecognizers.Add(visitTap);
				infoGrid.Children.Add(visitLabel, 1, 2);
				content.Children.Add(infoGrid);

				content.Children.Add(new BoxView
				{
					Margin = new Thickness(15, 0),
					BackgroundColor = Color.LightGray,
					HeightRequest = 1
				});

				var iconRow = new StackLayout { Orientation = StackOrientation.Horizontal };
				var stateImage = new CachedImage
				{
					Margin = new Thickness(30, 10, 10, 10),
					HeightRequest = 40,
					WidthRequest = 40
				};
				// This image is a plain CachedImage without the accent tint, so the converter's
				// icon keeps its own colours.
				stateImage.SetBinding(CachedImage.SourceProperty, new Binding(".", converter: ValueConverters.SubscriptionIconConverter));
				iconRow.Children.Add(stateImage);
				var stateLabel = new Label
				{
					Margin = new Thickness(0),
					HorizontalOptions = LayoutOptions.Start,
					Style = labelStyle,
					VerticalOptions = LayoutOptions.Center
				};
				stateLabel.SetBinding(Label.TextProperty, new Binding(".", converter: ValueConverters.SubscriptionIconTextConverter));
				iconRow.Children.Add(stateLabel);
				content.Children.Add(iconRow);

				var creditPanel = new StackLayout { Margin = new Thickness(10, 0, 10, 0) };
				// The message and the button appear only for items whose IsOnCredit is true. The
				// button also needs IsDebtPaymentEnabled, so both flags must hold for it to show.
				creditPanel.SetBinding(VisualElement.IsVisibleProperty, "IsOnCredit");
				creditPanel.Children.Add(new Label
				{
					Margin = new Thickness(10),
					HorizontalOptions = LayoutOptions.Center,
					Style = labelStyle,
					Text = Translate(new TExtension { Key = "Pages_Subsription_CreditMessage" }),
					TextColor = Color.Black
				});
				var payButton = new Button
				{
					Margin = new Thickness(10),
					Text = Translate(new TExtension { Key = "Pages_Subsription_Pay_button" }),
					WidthRequest = 400
				};
				payButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.PayCommand", source: referenceSource));
				payButton.SetBinding(Button.CommandParameterProperty, ".");
				payButton.SetBinding(VisualElement.IsVisibleProperty, "IsDebtPaymentEnabled");
				// A dynamic resource is looked up by key in the element's resource tree and
				// updates if that entry changes. If no "BigButton" entry is found, the button
				// keeps its default style.
				payButton.SetDynamicResource(VisualElement.StyleProperty, "BigButton");
				creditPanel.Children.Add(payButton);
				content.Children.Add(creditPanel);

				var rootGrid = new Grid();
				rootGrid.Children.Add(content);

				var frame = new Frame { Content = rootGrid };
				frame.SetDynamicResource(VisualElement.StyleProperty, "ListItemStyle");

				return new ViewCell { View = frame };
			}

			/// <summary>
			/// The tint uses EnableSolidColor, so the SVG's drawn pixels take the accent colour as
			/// one solid fill, whatever colours the file holds.
			/// </summary>
			private static SvgCachedImage CreateTintedImage()
			{
				var image = new SvgCachedImage();
				image.Transformations.Add(new TintTransformation { EnableSolidColor = true, HexColor = MainStyle.ColorAccentHex });
				return image;
			}

			private static ImageSource FromResource(string path)
			{
				return (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString(path);
			}

			private static string Translate(IMarkupExtension extension)
			{
				// ProvideValue receives no service provider. Only markup extensions that can
				// produce their value without one work here.
				return (string)extension.ProvideValue(null);
			}
		}
	}
}
