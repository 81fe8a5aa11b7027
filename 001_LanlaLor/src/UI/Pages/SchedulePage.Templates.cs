/*
 * Builds in code the card that each schedule entry gets. The two template loaders share one
 * builder, and the only difference is an extra label with the event's kind. Every text and mark
 * binds by name to the entry's properties. Colours and styles come from the page's resources and
 * icon fonts from the application's, so those keys must exist or the lookup fails. The two taps
 * reach commands through the binding contexts of ThisPage and MainGrid, and the Binding objects
 * take those field values when the card is built.
 */
using LanlaLor.Services.Localization;
using LanlaLor.UI.Converters.ConverterObject;
using Xamarin.Forms;

namespace LanlaLor.UI.Pages
{
    public partial class SchedulePage
    {
        // The named elements of SchedulePage.xaml, which InitializeComponent in SchedulePage.Layout.cs fills.
        private SchedulePage ThisPage;
        private Grid MainGrid;

        /// <summary>
        /// The lesson card of SchedulePage.xaml: day, time, school, hall, group, paid and visited marks,
        /// the plan icon; a tap on the card opens the popup, a tap on the icon opens the plan.
        /// </summary>
        private object LoadLessonTemplate() => LessonCard(false);

        /// <summary>An event (not a lesson): the same card with the kind of the event.</summary>
        private object LoadNotLessonTemplate() => LessonCard(true);

        /// <summary>
        /// showEventType adds the EventTypeName label above the paid and visited marks; everything
        /// else is the same for lessons and events.
        /// </summary>
        private View LessonCard(bool showEventType)
        {
            // Colours are read once per card from the page's own resources, and the local
            // functions below use them.
            var darkBlue = (Color)Resources["DarkBlue"];
            var goodGreen = (Color)Resources["GoodGreen"];
            // Each icon is one glyph of an icon font, whose family name is read from the
            // application resources under the given key.
            Image icon(string font, string glyph, double size, Color color) => new Image
            {
                Source = new FontImageSource { FontFamily = (string)Application.Current.Resources[font], Glyph = glyph, Size = size, Color = color }
            };
            // Builds a label bound to a path of the entry, optionally formatted: with the format
            // "{0:dd}", a DateTime on the 5th of a month shows "05".
            Label label(string path, string format = null) { var l = new Label(); l.SetBinding(Label.TextProperty, new Binding(path, stringFormat: format)); return l; }
            Grid status(string glyph, string key, string visibleWhen)
            {
                var grid = new Grid { Style = (Style)Resources["LessonStatusGrid"] };
                // With OneTime, the mark shows or hides by the value at the moment the card gets
                // its entry and does not follow later changes.
                grid.SetBinding(IsVisibleProperty, new Binding(visibleWhen, BindingMode.OneTime));
                grid.Children.Add(icon("FontAwesomeSolid900", glyph, 16, goodGreen), 0, 0);
                grid.Children.Add(new Label { Style = (Style)Resources["LessonStatusLabel"], Text = Tx.T(key), TextColor = goodGreen }, 1, 0);
                return grid;
            }

            var frame = new Frame
            {
                Padding = new Thickness(0, 0, 0, 15),
                BackgroundColor = Color.White,
                HasShadow = false,
                IsClippedToBounds = true,
                Style = (Style)Application.Current.Resources["ListItemStyle"],
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            var cardTap = new TapGestureRecognizer();
            // The card's own binding context is the entry, so the command is looked up on
            // ThisPage's BindingContext instead. The "." path passes the tapped entry itself as
            // the parameter.
            cardTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.RaisePopupCommand", source: ThisPage));
            cardTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            frame.GestureRecognizers.Add(cardTap);

            // The weekday column takes the width it needs, and the rest is shared 0.45 to 1
            // between date and place; with 290 units left, the date gets 90 and the place 200.
            var grid = new Grid { BackgroundColor = Color.White, RowSpacing = 20 };
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.45, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            // The weekday shows the current culture's abbreviated day name, upper-cased by
            // TextTransform.
            var weekDay = label("DateTime", "{0:ddd}");
            weekDay.Margin = new Thickness(15, 10, 0, 0);
            weekDay.FontSize = 14;
            weekDay.FontAttributes = FontAttributes.Bold;
            weekDay.TextColor = Color.FromHex("#A6ABBD");
            weekDay.TextTransform = TextTransform.Uppercase;
            grid.Children.Add(weekDay, 0, 0);

            var date = new StackLayout { Margin = new Thickness(0, 5, 0, 0), HorizontalOptions = LayoutOptions.FillAndExpand, Spacing = 0 };
            var day = label("DateTime", "{0:dd}");
            day.FontAttributes = FontAttributes.Bold;
            day.FontSize = 40;
            day.HorizontalOptions = LayoutOptions.CenterAndExpand;
            day.TextColor = Color.Black;
            var month = label("DateTime", "{0:MMMM}");
            month.FontSize = 14;
            month.HorizontalOptions = LayoutOptions.CenterAndExpand;
            // The negative top margin pulls the month name up toward the large day number.
            month.Margin = new Thickness(0, -5, 0, 0);
            month.TextColor = Color.FromHex("#949495");
            var time = label("DateTime", "{0:HH:mm}");
            time.FontSize = 18;
            time.Margin = new Thickness(0, 10, 0, 0);
            time.FontAttributes = FontAttributes.Bold;
            time.HorizontalOptions = LayoutOptions.CenterAndExpand;
            time.TextColor = Color.FromHex("#363642");
            date.Children.Add(day);
            date.Children.Add(month);
            date.Children.Add(time);
            grid.Children.Add(date, 1, 0);

            var place = new Grid { Margin = new Thickness(5, 10, 15, 0) };
            place.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            place.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            place.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            place.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            var marker = icon("FontAwesome5ProRegular400", "\uF3C5", 16, darkBlue);
            marker.HorizontalOptions = marker.VerticalOptions = LayoutOptions.StartAndExpand;
            place.Children.Add(marker, 0, 0);
            var school = label("SchoolName");
            school.Margin = new Thickness(0, 0, 35, 0);
            school.FontSize = 14;
            school.FontAttributes = FontAttributes.Bold;
            // School, hall and group names keep at most two lines and end with an ellipsis when
            // longer.
            school.LineBreakMode = LineBreakMode.TailTruncation;
            school.MaxLines = 2;
            school.TextColor = darkBlue;
            place.Children.Add(school, 1, 0);
            var hall = label("SportHall");
            hall.FontSize = 14;
            hall.LineBreakMode = LineBreakMode.TailTruncation;
            hall.MaxLines = 2;
            hall.TextColor = Color.Black;
            place.Children.Add(hall, 1, 1);
            grid.Children.Add(place, 2, 0);

            var group = new StackLayout { Margin = new Thickness(5, 0, 10, 0), Orientation = StackOrientation.Horizontal, VerticalOptions = LayoutOptions.StartAndExpand };
            group.Children.Add(icon("FontAwesome5ProRegular400", "\uF77F", 16, darkBlue));
            var groupName = label("GroupName");
            groupName.FontSize = 14;
            groupName.FontAttributes = FontAttributes.Bold;
            groupName.LineBreakMode = LineBreakMode.TailTruncation;
            groupName.MaxLines = 2;
            groupName.TextColor = darkBlue;
            groupName.VerticalOptions = LayoutOptions.CenterAndExpand;
            group.Children.Add(groupName);
            grid.Children.Add(group, 2, 1);

            var statuses = new StackLayout { Margin = new Thickness(15, 0, 0, 0), Padding = 0, VerticalOptions = LayoutOptions.StartAndExpand };
            if (showEventType)
            {
                var eventType = label("EventTypeName");
                eventType.FontSize = 12;
                eventType.TextColor = darkBlue;
                statuses.Children.Add(eventType);
            }
            var paid = status("\uF155", "Pages_Schedule_Event_Is_Paid", "IsPaid");
            paid.Margin = new Thickness(3, 0, 0, 0);
            statuses.Children.Add(paid);
            statuses.Children.Add(status("\uF00C", "Pages_Schedule_Event_Is_Visited", "Visited"));
            // This overload is Add(view, left, right, top, bottom) with exclusive ends, so the
            // marks take columns 0 and 1 of row 1, under the weekday and the date.
            grid.Children.Add(statuses, 0, 2, 1, 2);

            var plan = icon("FontAwesomeSolid900", "\uF15C", 18, darkBlue);
            plan.Margin = new Thickness(0, 15, 18, 0);
            plan.HorizontalOptions = LayoutOptions.EndAndExpand;
            plan.VerticalOptions = LayoutOptions.StartAndExpand;
            // NullConverter turns a null LessonPlanId into false, so the plan icon shows only for
            // entries that have a plan.
            plan.SetBinding(IsVisibleProperty, new Binding("LessonPlanId", converter: new NullConverter { IsNullValue = false, IsNotNullValue = true }));
            var planTap = new TapGestureRecognizer();
            // This command comes from MainGrid's binding context, not from ThisPage's as for the
            // card tap; the parameter is again the entry.
            planTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.OpenSchemeCommand", source: MainGrid));
            planTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            plan.GestureRecognizers.Add(planTap);
            // The icon shares cell (2,1) with the group row and sits at its end, drawn over it
            // because it is added later.
            grid.Children.Add(plan, 2, 1);

            frame.Content = grid;
            return frame;
        }
    }
}
