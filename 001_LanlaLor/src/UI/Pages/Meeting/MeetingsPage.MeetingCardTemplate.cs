/*
 * Builds, in code, the list item template for meetings: a framed card showing the meeting's name
 * and start time, room, attended and registered flags, sign-up and ticket buttons, and an expander
 * with a divider and the description. Value labels bind to the meeting item itself, while the info
 * and action buttons take their commands from the BindingContext of the page element named
 * "TabView" and pass the item as the parameter. Styles, fonts and converters are looked up by key,
 * first in the page's resources and then in the application's. Captions are translated by key. The
 * item's IsExpanded drives the expander and, through data triggers, the fading of the divider and
 * the description.
 */
using System;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using LanlaLor.Services.Localization;
using LanlaLor.UI.Helpers;
using LanlaLor.UI.Styles;
using LanlaLor.UI.Triggers;
using LanlaLor.ViewModels;
using LanlaLor.ViewModels.Meeting;
using Style = Xamarin.Forms.Style;

namespace LanlaLor.UI.Pages.Meeting
{
    public partial class MeetingsPage : BasePage
    {
        private DataTemplate CreateMeetingItemTemplate()
        {
            // Passing the factory method means a new set of controls is created for each realized
            // item, so no view is shared between cards.
            return new DataTemplate(CreateMeetingItemView);
        }

        private object CreateMeetingItemView()
        {
            // Looked up on the page, not inside the card, because the card's own BindingContext is
            // the meeting item and the commands live on the tab view's context.
            var tabView = this.FindByName<BindableObject>("TabView");

            var nameRow = new StackLayout { Orientation = StackOrientation.Horizontal };
            Grid.SetRow(nameRow, 0);
            Grid.SetColumn(nameRow, 0);
            nameRow.Children.Add(CreateCaptionLabel("Pages_ScheduleMeeting_Name"));
            nameRow.Children.Add(CreateValueLabel("MeetingName"));

            var timeRow = new StackLayout { Orientation = StackOrientation.Horizontal };
            Grid.SetRow(timeRow, 1);
            Grid.SetColumn(timeRow, 0);
            timeRow.Children.Add(CreateCaptionLabel("Pages_ScheduleMeeting_Time"));
            // The format gives a two-digit day and month separated by dots, a four-digit year,
            // then the time on a 24-hour clock.
            timeRow.Children.Add(CreateValueLabel("StartDateTime", stringFormat: "{0:dd.MM.yyyy HH:mm}"));

            var infoButton = new Button
            {
                Style = (Style)FindResource("InfoButton"),
                ImageSource = new FontImageSource
                {
                    FontFamily = (string)FindResource("FontAwesomeSolid900"),
                    Glyph = "\uF129",
                    Size = 14,
                    Color = Color.White
                }
            };
            // Spanning both rows of the auto-width second column places the button beside the name
            // and time rows, which share the star-width first column.
            Grid.SetRow(infoButton, 0);
            Grid.SetRowSpan(infoButton, 2);
            Grid.SetColumn(infoButton, 1);
            // The command comes from the tab view's view model, and the parameter "." is the
            // meeting item itself, so the handler knows which card was tapped.
            infoButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.ItemSelectedCommand", source: tabView));
            infoButton.SetBinding(Button.CommandParameterProperty, new Binding("."));
            // Visibility follows Description through the converter registered under this key, so
            // the info button depends on the description's content.
            infoButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("Description", converter: (IValueConverter)FindResource("IsNotNullOrWhiteSpace")));

            var headerGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto }
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };
            // Each child's row and column were set beforehand as attached properties, so adding
            // them here places them in the grid cells.
            headerGrid.Children.Add(nameRow);
            headerGrid.Children.Add(timeRow);
            headerGrid.Children.Add(infoButton);

            var roomCaption = CreateCaptionLabel("Pages_ScheduleMeeting_Room");
            roomCaption.LineBreakMode = LineBreakMode.NoWrap;
            // No wrapping and a minimum width keep the room caption on one line when the hall text
            // beside it is long.
            roomCaption.MinimumWidthRequest = 100;
            var roomRow = new StackLayout { Orientation = StackOrientation.Horizontal };
            roomRow.Children.Add(roomCaption);
            roomRow.Children.Add(CreateValueLabel("SportHallString"));

            var attendedRow = new StackLayout { Orientation = StackOrientation.Horizontal };
            attendedRow.Children.Add(CreateCaptionLabel("Pages_ScheduleMeeting_Attended"));
            // The boolean is turned into display text by the localization converter instead of
            // showing the raw value.
            attendedRow.Children.Add(CreateValueLabel("Visited", Converters.Converters.BoolLocalizationConverter));

            var registeredRow = new StackLayout { Orientation = StackOrientation.Horizontal };
            registeredRow.Children.Add(CreateCaptionLabel("Pages_ScheduleMeeting_Registered"));
            registeredRow.Children.Add(CreateValueLabel("IsSignedUp", Converters.Converters.BoolLocalizationConverter));

            var buttonsRow = new StackLayout { Orientation = StackOrientation.Horizontal };
            // Both buttons bind IsVisible to the whole item through different converters, so the
            // meeting's state decides which of them appears.
            buttonsRow.Children.Add(CreateActionButton(tabView, "BindingContext.MeetingSignUpCommand",
                Converters.Converters.MeetingSignUpButtonVisible, "Pages_ScheduleMeeting_Register", new Thickness(0, 10, 0, 0)));
            buttonsRow.Children.Add(CreateActionButton(tabView, "BindingContext.MeetingTicketCommand",
                Converters.Converters.MeetingBuyTicketButtonVisible, "Pages_ScheduleMeeting_BuyTicket", new Thickness(0, 10, 10, 0)));

            var divider = new BoxView
            {
                CornerRadius = new CornerRadius(2),
                HeightRequest = 1,
                Opacity = 0,
                Color = MainStyle.ColorPrimary
            };
            // The divider starts invisible. When IsExpanded becomes true, it fades to 0.6 over 350
            // on iOS or 250 on Android. When IsExpanded becomes false, it fades back to 0 over 150
            // or 250.
            divider.Triggers.Add(CreateExpandedTrigger(typeof(BoxView), 0.6, PlatformLength(350, 250), 0, PlatformLength(150, 250)));

            var descriptionText = new FormattedString();
            // The caption uses TranslateLoc instead of Translate, and its span is colored apart
            // from the bound description that follows it.
            descriptionText.Spans.Add(new Span { Text = TranslateLoc("Pages_Homework_Description"), TextColor = MainStyle.ColorPrimary });
            descriptionText.Spans.Add(new Span { Text = " " });
            var descriptionSpan = new Span();
            descriptionSpan.SetBinding(Span.TextProperty, new Binding("Description"));
            descriptionText.Spans.Add(descriptionSpan);

            var descriptionLabel = new Label
            {
                FontSize = 16,
                Opacity = 0,
                TextColor = MainStyle.BlackColor,
                FormattedText = descriptionText
            };
            // Unlike the divider, the description fades to full opacity, with the same 350 or 250
            // length for entering and leaving.
            descriptionLabel.Triggers.Add(CreateExpandedTrigger(typeof(Label), 1, PlatformLength(350, 250), 0, PlatformLength(350, 250)));

            var expanderContent = new StackLayout();
            expanderContent.Children.Add(divider);
            expanderContent.Children.Add(descriptionLabel);

            var expander = new Expander
            {
                Margin = new Thickness(0, 5, 0, 0),
                CollapseAnimationLength = 150,
                ExpandAnimationLength = 150,
                Content = expanderContent
            };
            // The same IsExpanded property feeds the fade triggers, so opening the expander and
            // fading in its content happen together.
            expander.SetBinding(Expander.IsExpandedProperty, new Binding("IsExpanded"));

            var body = new StackLayout
            {
                Padding = new Thickness(10, 10, 0, 0),
                VerticalOptions = LayoutOptions.Center
            };
            body.Children.Add(headerGrid);
            body.Children.Add(roomRow);
            body.Children.Add(attendedRow);
            body.Children.Add(registeredRow);
            body.Children.Add(buttonsRow);
            body.Children.Add(expander);

            // The frame's look comes entirely from the ListItemStyle resource, and the outer stack
            // returned below wraps it as the template's root view.
            var frame = new Frame
            {
                Style = (Style)FindResource("ListItemStyle"),
                Content = body
            };

            var root = new StackLayout();
            root.Children.Add(frame);
            return root;
        }

        /// <summary>
        /// The tabView supplies the command source. The visibilityConverter decides from the item
        /// whether the button shows, and textKey is translated once when the button is built.
        /// </summary>
        private Button CreateActionButton(BindableObject tabView, string commandPath, IValueConverter visibilityConverter, string textKey, Thickness margin)
        {
            var button = new Button
            {
                Margin = margin,
                CornerRadius = 10,
                HeightRequest = 50,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Style = (Style)FindResource("BigButton"),
                Text = Translate(textKey),
                WidthRequest = 120
            };
            button.SetBinding(Button.CommandProperty, new Binding(commandPath, source: tabView));
            button.SetBinding(Button.CommandParameterProperty, new Binding("."));
            // Binding "." with a converter passes the whole meeting item to the converter rather
            // than a single property.
            button.SetBinding(VisualElement.IsVisibleProperty, new Binding(".", converter: visibilityConverter));
            return button;
        }

        /// <summary>
        /// The caption text is resolved once at build time and is not bound to the item.
        /// </summary>
        private static Label CreateCaptionLabel(string key)
        {
            return new Label
            {
                FontSize = 16,
                Text = Translate(key),
                TextColor = MainStyle.ColorPrimary
            };
        }

        /// <summary>
        /// The converter and stringFormat are optional; when both are null, the label shows the
        /// bound property's value as is.
        /// </summary>
        private static Label CreateValueLabel(string path, IValueConverter converter = null, string stringFormat = null)
        {
            var label = new Label
            {
                FontSize = 16,
                TextColor = MainStyle.BlackColor
            };
            label.SetBinding(Label.TextProperty, new Binding(path, converter: converter, stringFormat: stringFormat));
            return label;
        }

        /// <summary>
        /// The trigger fires when the bound IsExpanded equals true. Its enter action fades to
        /// enterOpacity, and the exit action, run when the value stops matching, fades to
        /// exitOpacity.
        /// </summary>
        private static DataTrigger CreateExpandedTrigger(Type targetType, double enterOpacity, uint enterLength, double exitOpacity, uint exitLength)
        {
            var trigger = new DataTrigger(targetType)
            {
                Binding = new Binding("IsExpanded"),
                Value = true
            };
            trigger.EnterActions.Add(new FadeInTriggerAction { FadeToValue = enterOpacity, Length = enterLength });
            trigger.ExitActions.Add(new FadeInTriggerAction { FadeToValue = exitOpacity, Length = exitLength });
            return trigger;
        }

        /// <summary>
        /// Picks the animation length per platform: for example, PlatformLength(350, 250) gives 350
        /// on iOS and 250 on Android. Any other platform gets 0.
        /// </summary>
        private static uint PlatformLength(uint iOS, uint android)
        {
            switch (Device.RuntimePlatform)
            {
                case Device.iOS:
                    return iOS;
                case Device.Android:
                    return android;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// The page's resources are checked before the application's, so a page-level entry wins
        /// over an application-level one with the same key. Null comes back when neither has the
        /// key.
        /// </summary>
        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }

        private static string Translate(string key)
        {
            // The markup extension is used directly with a null service provider to turn the key
            // into a string.
            return (string)new TExtension { Key = key }.ProvideValue(null);
        }

        private static string TranslateLoc(string key)
        {
            // Same pattern as Translate, but through TLocExtension.
            return (string)new TLocExtension { Key = key }.ProvideValue(null);
        }
    }
}
