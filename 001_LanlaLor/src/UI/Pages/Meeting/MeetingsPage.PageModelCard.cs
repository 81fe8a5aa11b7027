/*
 * Shows a meetings list page and builds, in code, the card layout for each meeting item. The
 * constructor sets a fresh MeetingsPageModel as the binding context, and each appearance of the
 * page triggers that model's LoadAll. The template from LoadDataTemplate binds labels, visibility
 * converters and an expander to each item's own fields. The buttons instead take their commands
 * from the BindingContext of the TabView element and pass the item itself as the parameter.
 */
using System;
using System.Threading.Tasks;
using LanlaLor.Services.ApiService;
using LanlaLor.Services.Authentication;
using LanlaLor.Services.Meeting.Interfaces;
using LanlaLor.UI.Controls;
using LanlaLor.UI.Styles;
using LanlaLor.ViewModels.Meeting;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanlaLor.UI.Pages.Meeting

{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MeetingsPage : BasePage
    {
        public MeetingsPage()
        {
            InitializeComponent();
            // OnAppearing casts BindingContext back to MeetingsPageModel, so the page depends on
            // this instance staying the binding context.
            BindingContext = new MeetingsPageModel();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
        }
        /// <summary>
        /// Runs on every appearance, so the list is reloaded each time the page returns to view,
        /// not only on first display.
        /// </summary>
        protected override async void OnAppearing()
        {
            MeetingsPageModel vm = BindingContext as MeetingsPageModel;
            // The loading flag is set only for an empty list; a list that already has items is
            // reloaded without IsLoadingAll being set here.
            if (vm.Items.Count == 0)
                vm.IsLoadingAll = true;
            base.OnAppearing();
            // Yields for 100 ms after the base handler runs, so LoadAll starts only after that
            // pause rather than inside the appearance call itself.
            await Task.Delay(100);

            await vm.LoadAll();
        }

        /// <summary>
        /// Returns a template whose factory runs once per displayed item, so every card gets its
        /// own control instances and bindings.
        /// </summary>
        private DataTemplate LoadDataTemplate()
        {
            return new DataTemplate(() =>
            {
                StackLayout container = new StackLayout();

                // The frame's look comes entirely from the ListItemStyle application resource; a
                // missing key throws when the template is realised.
                var ListItemFrame = new Frame
                {
                    Style = (Style)App.Current.Resources["ListItemStyle"]
                };

                var baseContainer = new StackLayout
                {
                    Padding = new Thickness(10, 10, 0, 0),
                    VerticalOptions = LayoutOptions.Center
                };

                // The star column takes the remaining width for the name and time rows, and the
                // auto column is sized to the info button beside them.
                var ListItemSubBase = new Grid
                {
                    ColumnDefinitions = new ColumnDefinitionCollection { new ColumnDefinition { Width = GridLength.Star }, new ColumnDefinition { Width = GridLength.Auto } },
                    RowDefinitions = new RowDefinitionCollection { new RowDefinition { Height = GridLength.Auto }, new RowDefinition { Height = GridLength.Auto } }
                };

                var firstStackLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
                Grid.SetRow(firstStackLayout, 0);
                Grid.SetColumn(firstStackLayout, 0);
                firstStackLayout.Children.Add(new Label { FontSize = 16, Text = Localization.AppResources.Pages_ScheduleMeeting_Name, TextColor = MainStyle.ColorPrimary });
                var meetingNameLabel = new Label { FontSize = 16, TextColor = MainStyle.BlackColor };
                meetingNameLabel.SetBinding(Label.TextProperty, new Binding("MeetingName"));
                firstStackLayout.Children.Add(meetingNameLabel);


                var secondStackLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
                Grid.SetRow(secondStackLayout, 1);
                Grid.SetColumn(secondStackLayout, 0);
                secondStackLayout.Children.Add(new Label { FontSize = 16, Text = Localization.AppResources.Pages_ScheduleMeeting_Time, TextColor = MainStyle.ColorPrimary });
                var startDateLabel = new Label { FontSize = 16, TextColor = MainStyle.BlackColor };
                // dd and MM are zero-padded and HH is the 24-hour clock, so the 5th of the third
                // month at 2:07 PM shows as 05.03.yyyy 14:07 with the year in full.
                startDateLabel.SetBinding(Label.TextProperty, new Binding("StartDateTime", stringFormat: "{0:dd.MM.yyyy HH:mm}"));
                secondStackLayout.Children.Add(startDateLabel);

                Button ArrowButton = new Button
                {
                    Style = (Style)App.Current.Resources["InfoButton"],
                    ImageSource = new FontImageSource { FontFamily = (string)App.Current.Resources["FontAwesomeSolid900"], Glyph = "\uF129", Size = 14, Color = Color.White }
                };
                Grid.SetRow(ArrowButton, 0);
                // Spanning both rows keeps the button in column 1 level with both the name row and
                // the time row.
                Grid.SetRowSpan(ArrowButton, 2);
                Grid.SetColumn(ArrowButton, 1);
                // The source is TabView because the card's own binding context is the meeting
                // item, which holds no commands; the command is looked up on TabView's
                // BindingContext.
                ArrowButton.SetBinding(Button.CommandProperty, new Binding
                {
                    Source = TabView,
                    Path = "BindingContext.ItemSelectedCommand"
                });
                // Path "." hands the whole item bound to the card to the command as its parameter.
                ArrowButton.SetBinding(Button.CommandParameterProperty, new Binding { Path = "." });
                // Visibility follows the Description field, passed through the converter
                // registered under the IsNotNullOrWhiteSpace resource key.
                ArrowButton.SetBinding(Button.IsVisibleProperty, new Binding
                {
                    Converter = (IValueConverter)App.Current.Resources["IsNotNullOrWhiteSpace"],
                    Path = "Description"
                });

                // The room, attended and registered rows sit outside the grid, stacked below it in
                // baseContainer.
                var roomStackLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
                roomStackLayout.Children.Add(new Label { FontSize = 16, LineBreakMode = LineBreakMode.NoWrap, MinimumWidthRequest = 100, Text = Localization.AppResources.Pages_ScheduleMeeting_Room, TextColor = MainStyle.ColorPrimary });
                var roomLabel = new Label { FontSize = 16, TextColor = MainStyle.BlackColor };
                roomLabel.SetBinding(Label.TextProperty, new Binding("SportHallString"));
                roomStackLayout.Children.Add(roomLabel);

                var attendedStackLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
                attendedStackLayout.Children.Add(new Label { FontSize = 16, Text = Localization.AppResources.Pages_ScheduleMeeting_Attended, TextColor = MainStyle.ColorPrimary });
                var attendedLabel = new Label { FontSize = 16, TextColor = MainStyle.BlackColor };
                // Visited and IsSignedUp are shown through BoolLocalizationConverter rather than
                // as raw boolean text.
                attendedLabel.SetBinding(Label.TextProperty, new Binding("Visited", converter: Converters.Converters.BoolLocalizationConverter));
                attendedStackLayout.Children.Add(attendedLabel);

                var registeredStackLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
                registeredStackLayout.Children.Add(new Label { FontSize = 16, Text = Localization.AppResources.Pages_ScheduleMeeting_Registered, TextColor = MainStyle.ColorPrimary });
                var registeredLabel = new Label { FontSize = 16, TextColor = MainStyle.BlackColor };
                registeredLabel.SetBinding(Label.TextProperty, new Binding("IsSignedUp", converter: Converters.Converters.BoolLocalizationConverter));
                registeredStackLayout.Children.Add(registeredLabel);

                //Region SignUp / Buttonok

                StackLayout buttonContainer = new StackLayout { Orientation = StackOrientation.Horizontal };

                // Both action buttons fill and expand horizontally and share the BigButton style,
                // so when both are visible they split the row.
                Button SignUpButton = new Button
                {
                    Style = (Style)Application.Current.Resources["BigButton"],
                    Text = Localization.AppResources.Pages_ScheduleMeeting_Register,
                    WidthRequest = 120,
                    HeightRequest = 50,
                    CornerRadius = 10,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Margin = new Thickness(0, 10, 0, 0),
                };
                SignUpButton.SetBinding(Button.CommandProperty, new Binding
                {
                    Source = TabView,
                    Path = "BindingContext.MeetingSignUpCommand"
                });
                SignUpButton.SetBinding(Button.CommandParameterProperty, new Binding { Path = "." });
                // The visibility converter receives the whole item, not a single field, so its
                // decision may combine several of the item's values.
                SignUpButton.SetBinding(Button.IsVisibleProperty, new Binding { Converter = (IValueConverter)Converters.Converters.MeetingSignUpButtonVisible, Path = "." });
                buttonContainer.Children.Add(SignUpButton);

                // Apart from its text, command, converter and a 10-unit right margin, this button
                // is configured the same as the sign-up button.
                Button TicketButton = new Button
                {
                    Style = (Style)Application.Current.Resources["BigButton"],
                    Text = Localization.AppResources.Pages_ScheduleMeeting_BuyTicket,
                    WidthRequest = 120,
                    HeightRequest = 50,
                    CornerRadius = 10,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Margin = new Thickness(0, 10, 10, 0),
                };
                TicketButton.SetBinding(Button.CommandProperty, new Binding
                {
                    Source = TabView,
                    Path = "BindingContext.MeetingTicketCommand"
                });
                TicketButton.SetBinding(Button.CommandParameterProperty, new Binding { Path = "." });
                // The sign-up and ticket buttons use separate converters on the same item, so
                // either, both or neither may be visible.
                TicketButton.SetBinding(Button.IsVisibleProperty, new Binding { Converter = (IValueConverter)Converters.Converters.MeetingBuyTicketButtonVisible, Path = "." });
                buttonContainer.Children.Add(TicketButton);

                // Expand and collapse animations both last 150, and the expanded state is bound to
                // the item's IsExpanded field.
                var expander = new Xamarin.CommunityToolkit.UI.Views.Expander()
                {
                    Margin = new Thickness(0, 5, 0, 0),
                    CollapseAnimationLength = 150,
                    ExpandAnimationLength = 150
                };
                expander.SetBinding(Xamarin.CommunityToolkit.UI.Views.Expander.IsExpandedProperty, new Binding { Path = "IsExpanded" });

                var expanderContent = new StackLayout();

                // The thin line starts at opacity 0, and in this code only the trigger actions
                // below change its opacity afterwards.
                var indicator = new BoxView
                {
                    CornerRadius = (CornerRadius)new CornerRadiusTypeConverter().ConvertFromInvariantString("2"),
                    HeightRequest = 1,
                    Opacity = 0,
                    Color = MainStyle.ColorPrimary,
                };
                // The trigger compares the item's IsExpanded value with "True" and runs the enter
                // actions when it matches and the exit actions when it stops matching.
                indicator.Triggers.Add(new DataTrigger(typeof(BoxView))
                {
                    Binding = new Binding { Path = "IsExpanded" },
                    Value = "True",
                    EnterActions =
                    {
                        new Triggers.FadeInTriggerAction
                        {
                            // The line is brought to opacity .6 over 350 on iOS or 250 elsewhere,
                            // and returned to 0 over 150 on iOS or 250 elsewhere.
                            FadeToValue = .6,
                            Length = Device.RuntimePlatform == Device.iOS ? 350u : 250u
                        }
                    },
                    ExitActions =
                    {
                        new Triggers.FadeInTriggerAction
                        {
                            FadeToValue = 0,
                            Length = Device.RuntimePlatform == Device.iOS ? 150u : 250u
                        }
                    }
                });
                expanderContent.Children.Add(indicator);

                // The description label also starts at opacity 0 and depends on its own IsExpanded
                // trigger to change that.
                var lab = new Label { FontSize = 16, Opacity = 0, TextColor = MainStyle.BlackColor };

                // Only this span is bound, so just the Description text changes per item while the
                // caption span and the space stay fixed.
                var descriptionSpan = new Xamarin.Forms.Span();
                descriptionSpan.SetBinding(Xamarin.Forms.Span.TextProperty, new Binding("Description"));

                // The formatted text is the localized caption, a single space, then the item's
                // description.
                lab.FormattedText = 
                    new FormattedString{
                        Spans =
                        {
                            new Xamarin.Forms.Span()
                            {
                                Text = Localization.AppResources.Pages_Homework_Description,
                                TextColor = MainStyle.ColorPrimary
                            },
                            new Xamarin.Forms.Span(){Text = " " },
                            descriptionSpan
                        }
                    };



                // Unlike the line above it, this trigger uses 350 on iOS for both entering and
                // leaving, and it brings the label to full opacity.
                lab.Triggers.Add(new DataTrigger(typeof(Label))
                {
                    Binding = new Binding
                    {
                        Path = "IsExpanded"
                    },
                    Value = "True",
                    EnterActions =
                    {
                        new Triggers.FadeInTriggerAction
                        {
                            FadeToValue = 1,
                            Length = Device.RuntimePlatform == Device.iOS ? 350u : 250u
                        }
                    },
                    ExitActions =
                    {
                        new Triggers.FadeInTriggerAction
                        {
                            FadeToValue = 0,
                            Length = Device.RuntimePlatform == Device.iOS ? 350u : 250u
                        }
                    }

                });
                expanderContent.Children.Add(lab);

                expander.Content = expanderContent;

                // The grid holds only the name row, the time row and the info button; the other
                // rows are added to baseContainer below.
                ListItemSubBase.Children.Add(firstStackLayout);
                ListItemSubBase.Children.Add(secondStackLayout);
                ListItemSubBase.Children.Add(ArrowButton);

                // Children are stacked in this order: grid, room, attended, registered, buttons,
                // and the expander last.
                baseContainer.Children.Add(ListItemSubBase);
                baseContainer.Children.Add(roomStackLayout);
                baseContainer.Children.Add(attendedStackLayout);
                baseContainer.Children.Add(registeredStackLayout);
                baseContainer.Children.Add(buttonContainer);
                baseContainer.Children.Add(expander);
                    
                // The frame wraps the whole card, and the outer container wraps the frame.
                ListItemFrame.Content = baseContainer;
                container.Children.Add(ListItemFrame);

                // The returned layout has no binding context of its own, so the bindings without
                // an explicit Source resolve against the item that the list assigns to it.
                return container;


            });
        }
    }
}
