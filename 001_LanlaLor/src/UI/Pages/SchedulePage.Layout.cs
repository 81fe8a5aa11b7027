/*
 * Builds the schedule page in code: shared resources, a date stepper, and a bound list of lessons.
 */
using LanlaLor.UI.Controls;
using LanlaLor.UI.DataTemplateSelectors;
using LanlaLor.UI.Helpers;
using LanlaLor.UI.Views.DefaultStates;
using LanlaLor.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace LanlaLor.UI.Pages
{
    public partial class SchedulePage : BasePage
    {
        /// <summary>
        /// The main grid becomes the content of the "Normal" state condition, which is added after
        /// the other four states.
        /// </summary>
        private void InitializeComponent()
        {
            var goodGreen = Color.FromHex("#01A28A");
            var badRed = Color.FromHex("#EA6759");
            var darkBlue = Color.FromHex("#2B5A92");
            var dateNavigationBlue = Color.FromHex("#5EA2F2");

            var resources = new ResourceDictionary();
            resources.Add("GoodGreen", goodGreen);
            resources.Add("BadRed", badRed);
            resources.Add("DarkBlue", darkBlue);
            resources.Add("DateNavigationBlue", dateNavigationBlue);

            var lessonStatusLabel = new Style(typeof(Label));
            lessonStatusLabel.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = 10d });
            lessonStatusLabel.Setters.Add(new Setter { Property = Label.LineBreakModeProperty, Value = LineBreakMode.TailTruncation });
            lessonStatusLabel.Setters.Add(new Setter { Property = Label.MaxLinesProperty, Value = 3 });
            lessonStatusLabel.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.CenterAndExpand });
            resources.Add("LessonStatusLabel", lessonStatusLabel);

            var lessonStatusGrid = new Style(typeof(Grid));
            lessonStatusGrid.Setters.Add(new Setter { Property = Grid.ColumnSpacingProperty, Value = 10d });
            lessonStatusGrid.Setters.Add(new Setter
            {
                Property = Grid.RowDefinitionsProperty,
                Value = new RowDefinitionCollection { new RowDefinition { Height = GridLength.Auto } }
            });
            lessonStatusGrid.Setters.Add(new Setter
            {
                Property = Grid.ColumnDefinitionsProperty,
                Value = new ColumnDefinitionCollection
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Auto }
                }
            });
            resources.Add("LessonStatusGrid", lessonStatusGrid);

            var lessonTemplate = new DataTemplate(LoadLessonTemplate);
            resources.Add("LessonDataTemplate", lessonTemplate);
            var notLessonTemplate = new DataTemplate(LoadNotLessonTemplate);
            resources.Add("NotLessonDataTemplate", notLessonTemplate);

            var lessonSelector = new LessonDataTemplateSelector
            {
                LessonTemplate = lessonTemplate,
                NotLessonTemplate = notLessonTemplate
            };
            resources.Add("LessonDataTemplateSelector", lessonSelector);

            var nameScope = NameScope.GetNameScope(this) ?? new NameScope();
            NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("ThisPage", this);

            var mainGrid = new Grid
            {
                BackgroundColor = Color.White,
                ColumnSpacing = 0,
                RowSpacing = 0
            };
            nameScope.RegisterName("MainGrid", mainGrid);

            ThisPage = this;
            MainGrid = mainGrid;
            Resources = resources;

            this.SetBinding(Page.TitleProperty, new Binding("Language",
                converter: Converters.Converters.LocalizeConverter,
                converterParameter: "Pages_Schedule"));

            var stateContainer = new StateContainer();
            stateContainer.SetBinding(StateContainer.StateProperty, new Binding("State"));
            stateContainer.Conditions.Add(new ClearState());
            stateContainer.Conditions.Add(new LoadingState());
            stateContainer.Conditions.Add(new ErrorState());
            stateContainer.Conditions.Add(new InternetConnectionErrorState());

            var normalCondition = new StateCondition { State = "Normal" };

            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            var iconFontFamily = (string)Application.Current.Resources["ionIcons"];

            var dateNavigationGrid = new Grid { Margin = new Thickness(20, 10, 20, 10) };
            dateNavigationGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            dateNavigationGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            dateNavigationGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var stepLeftButton = new Button
            {
                Padding = new Thickness(0, 0, 2, 0),
                BackgroundColor = Color.White,
                BorderColor = dateNavigationBlue,
                BorderWidth = 2.5,
                CornerRadius = 23,
                FontFamily = iconFontFamily,
                FontSize = 36,
                HeightRequest = 46,
                Text = "\uF3CF",
                TextColor = dateNavigationBlue,
                WidthRequest = 46
            };
            Grid.SetColumn(stepLeftButton, 0);
            stepLeftButton.SetBinding(Button.CommandProperty, new Binding("StepLeftCommand"));
            dateNavigationGrid.Children.Add(stepLeftButton);

            var currentDateLabel = new Label
            {
                Margin = new Thickness(0, 2, 0, 0),
                FontAttributes = FontAttributes.Bold,
                FontSize = 16,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromHex("#346CB0"),
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetColumn(currentDateLabel, 1);
            currentDateLabel.SetBinding(Label.TextProperty, new Binding("CurrentDateTimeString"));
            dateNavigationGrid.Children.Add(currentDateLabel);

            var stepRightButton = new Button
            {
                Padding = new Thickness(2, 0, 0, 0),
                BackgroundColor = Color.White,
                BorderColor = dateNavigationBlue,
                BorderWidth = 2.5,
                CornerRadius = 23,
                FontFamily = iconFontFamily,
                FontSize = 36,
                HeightRequest = 46,
                Text = "\uF3D1",
                TextColor = dateNavigationBlue,
                WidthRequest = 46
            };
            Grid.SetColumn(stepRightButton, 2);
            stepRightButton.SetBinding(Button.CommandProperty, new Binding("StepRightCommand"));
            dateNavigationGrid.Children.Add(stepRightButton);

            mainGrid.Children.Add(dateNavigationGrid);

            var contentLayout = new StackLayout();
            Grid.SetRow(contentLayout, 1);
            var contentTap = new TapGestureRecognizer();
            contentTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("ResetTooltipCommand"));
            contentLayout.GestureRecognizers.Add(contentTap);

            var scrollView = new ScrollView();
            var scrolledBehavior = new EventToCommandBehavior();
            scrolledBehavior.SetBinding(EventToCommandBehavior.CommandProperty, new Binding("ResetTooltipCommand"));
            scrolledBehavior.SetValue(EventToCommandBehavior.EventNameProperty, "Scrolled");
            scrollView.Behaviors.Add(scrolledBehavior);

            var lessonsLayout = new StackLayout { VerticalOptions = LayoutOptions.FillAndExpand };
            BindableLayout.SetItemTemplateSelector(lessonsLayout, lessonSelector);
            lessonsLayout.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("Lessons"));
            var lessonsTap = new TapGestureRecognizer();
            lessonsTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("ResetTooltipCommand"));
            lessonsLayout.GestureRecognizers.Add(lessonsTap);

            scrollView.Content = lessonsLayout;
            contentLayout.Children.Add(scrollView);
            mainGrid.Children.Add(contentLayout);

            normalCondition.Content = mainGrid;
            stateContainer.Conditions.Add(normalCondition);
            Content = stateContainer;
        }
    }
}
