/*
 * Builds the item template for the subscriptions list, plus small helpers that resolve styles,
 * translated text, embedded SVG images and accent tints. CreateSubscriptionTemplate builds one
 * visual tree per list item, and most of its values come from bindings on the item itself, passed
 * whole through converters. Commands such as paying or opening visits are bound to the
 * BindingContext of MainGrid rather than to the item. The helpers are stateless apart from reading
 * page and application resources, and WithBinding lets bindings be attached inside object
 * initializers.
 */
using LanlaLor.Services.Localization;
using LanlaLor.UI.Styles;
using FFImageLoading.Forms;
using FFImageLoading.Svg.Forms;
using FFImageLoading.Transformations;
using Xamarin.Forms;
using Style = Xamarin.Forms.Style;

namespace LanlaLor.UI.Pages
{
    public partial class SubscriptionsPage : BasePage
    {
        /// <summary>
        /// Returns a DataTemplate whose factory lambda runs once for each cell the list creates, so
        /// every item gets its own Frame tree and its own bound controls. The cell's BindingContext
        /// is the subscription item. A path of "." hands the whole item to a converter, while named
        /// paths such as "Group" or "IsFuture" read single properties of it.
        /// </summary>
        private DataTemplate CreateSubscriptionTemplate()
        {
            // Nothing here is built until the list asks the template for a cell, so GetStyle and
            // Translate run each time a cell is created, not once per page.
            return new DataTemplate(() => new Frame
            {
                Style = GetStyle("ListItemStyle"),
                Content = new Grid
                {
                    RowDefinitions = { new RowDefinition { Height = GridLength.Auto } },
                    Children =
                    {
                        new StackLayout
                        {
                            // The outer StackLayout stacks, from top to bottom: the header grid,
                            // name, period, valid-till, future badge, details grid, divider, icon
                            // row and credit block. Rows hidden through IsVisible bindings take no
                            // space.
                            Margin = new Thickness(0, 10, 0, 10),
                            Children =
                            {
                                new Grid
                                {
                                    // The header has a Star column and an Auto column, but no
                                    // child is placed in column 1. The first image is added
                                    // without coordinates, so the grid puts it at column 0, row 0.
                                    // The price tag image and the sum label are also placed at 0,
                                    // 0. All three share one cell and overlap, and the End
                                    // alignment pushes the price tag and sum to the right edge of
                                    // the Star column.
                                    Margin = new Thickness(35, 0, 10, 0),
                                    ColumnDefinitions =
                                    {
                                        new ColumnDefinition { Width = GridLength.Star },
                                        new ColumnDefinition { Width = GridLength.Auto }
                                    },
                                    Children =
                                    {
                                        WithBinding(new SvgCachedImage
                                        {
                                            Margin = new Thickness(0, 20, 20, 5),
                                            HeightRequest = 60,
                                            HorizontalOptions = LayoutOptions.Start,
                                            VerticalOptions = LayoutOptions.Center,
                                            WidthRequest = 60,
                                            Transformations = { AccentTint() }
                                        },
                                        CachedImage.SourceProperty, new Binding(".", converter: Converters.Converters.SubscriptionImageConverter)),
                                        {
                                            new SvgCachedImage
                                            {
                                                // The price tag image (140×50) and the sum label
                                                // (85×45) are both End and Center aligned in the
                                                // same cell, so the text is drawn on top of the
                                                // image. The label's top margin is 26 on iOS, 22 on
                                                // Android and zero on any other platform, which
                                                // moves the text vertically relative to the tag.
                                                HeightRequest = 50,
                                                HorizontalOptions = LayoutOptions.End,
                                                Source = SvgResource("pricelabel.svg"),
                                                VerticalOptions = LayoutOptions.Center,
                                                WidthRequest = 140,
                                                Transformations = { AccentTint() }
                                            },
                                            0, 0
                                        },
                                        {
                                            WithBinding(new Label
                                            {
                                                Margin = Device.RuntimePlatform == Device.iOS
                                                    ? new Thickness(0, 26, 0, 0)
                                                    : Device.RuntimePlatform == Device.Android
                                                        ? new Thickness(0, 22, 0, 0)
                                                        : new Thickness(),
                                                FontSize = 16,
                                                HeightRequest = 45,
                                                HorizontalOptions = LayoutOptions.End,
                                                TextColor = MainStyle.BlackColor,
                                                VerticalOptions = LayoutOptions.Center,
                                                WidthRequest = 85
                                            },
                                            Label.TextProperty, new Binding(".", converter: Converters.Converters.SubscriptionSumAsStringConverter)),
                                            0, 0
                                        }
                                    }
                                },
                                WithBinding(new Label
                                {
                                    Style = GetStyle("label")
                                },
                                Label.TextProperty, new Binding(".", converter: Converters.Converters.SubscriptionNameConverter)),
                                WithBinding(WithBinding(new Label
                                {
                                    Style = GetStyle("label")
                                },
                                Label.TextProperty, new Binding(".", converter: Converters.Converters.SubscriptionTimePeriodAsStringConverter)),
                                Label.TextColorProperty, new Binding(".", converter: Converters.Converters.SubscriptionTimePeriodColorConverter)),
                                WithBinding(new Label
                                {
                                    FontSize = 12,
                                    Style = GetStyle("label"),
                                    TextColor = Color.Gray
                                },
                                Label.TextProperty, new Binding(".", converter: Converters.Converters.SubscriptionValidTillConverter)),
                                WithBinding(new Grid
                                {
                                    Margin = new Thickness(35, 5, 0, 0),
                                    HeightRequest = 30,
                                    HorizontalOptions = LayoutOptions.Start,
                                    Children =
                                    {
                                        new Frame
                                        {
                                            // Zero padding lets the label's own 10-unit side
                                            // margins set the badge width. The grid around it is
                                            // visible only while the item's IsFuture is true, so
                                            // the badge only appears for those items.
                                            Padding = new Thickness(0),
                                            BackgroundColor = Color.FromRgb(91, 192, 222),
                                            CornerRadius = 5,
                                            Content = new Label
                                            {
                                                Margin = new Thickness(10, 0),
                                                Text = Translate("Pages_Subscription_ForTheFuture"),
                                                TextColor = Color.White,
                                                VerticalOptions = LayoutOptions.Center
                                            }
                                        }
                                    }
                                },
                                IsVisibleProperty, new Binding("IsFuture")),
                                new Grid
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
                                    },
                                    Children =
                                    {
                                        new SvgCachedImage
                                        {
                                            // The details grid has three rows and two columns:
                                            // icons in column 0 and text in column 1. This group
                                            // icon has no coordinates, so it falls into column 0,
                                            // row 0 by default. Unlike the location and clipboard
                                            // icons, it sets no HeightRequest.
                                            Margin = new Thickness(35, 0, 0, 0),
                                            Source = SvgResource("subscription_group.svg"),
                                            VerticalOptions = LayoutOptions.Center,
                                            WidthRequest = 30,
                                            Transformations = { AccentTint() }
                                        },
                                        {
                                            WithBinding(new Label
                                            {
                                                Margin = new Thickness(10),
                                                FontSize = 14,
                                                VerticalOptions = LayoutOptions.Center
                                            },
                                            Label.TextProperty, new Binding("Group")),
                                            1, 0
                                        },
                                        {
                                            new SvgCachedImage
                                            {
                                                // The location icon goes at column 0, row 1, next to
                                                // the label bound to the item's School property.
                                                Margin = new Thickness(35, 0, 0, 0),
                                                HeightRequest = 30,
                                                Source = SvgResource("location.svg"),
                                                VerticalOptions = LayoutOptions.Center,
                                                WidthRequest = 30,
                                                Transformations = { AccentTint() }
                                            },
                                            0, 1
                                        },
                                        {
                                            WithBinding(new Label
                                            {
                                                Margin = new Thickness(10),
                                                FontSize = 14,
                                                VerticalOptions = LayoutOptions.Center
                                            },
                                            Label.TextProperty, new Binding("School")),
                                            1, 1
                                        },
                                        {
                                            new SvgCachedImage
                                            {
                                                // The clipboard icon goes at column 0, row 2, next
                                                // to the tappable visits link.
                                                Margin = new Thickness(35, 0, 0, 0),
                                                HeightRequest = 30,
                                                Source = SvgResource("clipboard-list-solid.svg"),
                                                VerticalOptions = LayoutOptions.Center,
                                                WidthRequest = 30,
                                                Transformations = { AccentTint() }
                                            },
                                            0, 2
                                        },
                                        {
                                            new Label
                                            {
                                                // The link text is fixed. Its tap command is not
                                                // read from the item: the binding reaches MainGrid
                                                // and takes BindingContext.ShowVisitCommand from
                                                // there, while the CommandParameter "." passes the
                                                // tapped subscription item. If MainGrid has no such
                                                // command in its BindingContext, tapping does
                                                // nothing.
                                                Margin = new Thickness(10),
                                                FontSize = 14,
                                                Text = Translate("Page_SubscriptionVisit_Title"),
                                                TextColor = MainStyle.LinkColor,
                                                VerticalOptions = LayoutOptions.Center,
                                                GestureRecognizers =
                                                {
                                                    WithBinding(WithBinding(new TapGestureRecognizer(),
                                                    TapGestureRecognizer.CommandProperty, new Binding("BindingContext.ShowVisitCommand", source: MainGrid)),
                                                    TapGestureRecognizer.CommandParameterProperty, new Binding("."))
                                                }
                                            },
                                            1, 2
                                        }
                                    }
                                },
                                new BoxView
                                {
                                    Margin = new Thickness(15, 0),
                                    BackgroundColor = Color.LightGray,
                                    HeightRequest = 1
                                },
                                new StackLayout
                                {
                                    Orientation = StackOrientation.Horizontal,
                                    Children =
                                    {
                                        WithBinding(new CachedImage
                                        {
                                            Margin = new Thickness(30, 10, 10, 10),
                                            HeightRequest = 40,
                                            WidthRequest = 40
                                        },
                                        CachedImage.SourceProperty, new Binding(".", converter: Converters.Converters.SubscriptionIconConverter)),
                                        WithBinding(new Label
                                        {
                                            Margin = new Thickness(0),
                                            HorizontalOptions = LayoutOptions.Start,
                                            Style = GetStyle("label"),
                                            VerticalOptions = LayoutOptions.Center
                                        },
                                        Label.TextProperty, new Binding(".", converter: Converters.Converters.SubscriptionIconTextConverter))
                                    }
                                },
                                WithBinding(new StackLayout
                                {
                                    Margin = new Thickness(10, 0, 10, 0),
                                    Children =
                                    {
                                        new Label
                                        {
                                            // The credit block is shown only when IsOnCredit is
                                            // true. Within it, the pay button also needs
                                            // IsDebtPaymentEnabled, so an item can show the credit
                                            // message without the button. Like the visits link,
                                            // the button runs PayCommand from MainGrid's
                                            // BindingContext and receives the item as its
                                            // parameter.
                                            Margin = new Thickness(10),
                                            HorizontalOptions = LayoutOptions.Center,
                                            Style = GetStyle("label"),
                                            Text = Translate("Pages_Subsription_CreditMessage"),
                                            TextColor = Color.Black
                                        },
                                        WithBinding(WithBinding(WithBinding(new Button
                                        {
                                            Margin = new Thickness(10),
                                            Style = GetStyle("BigButton"),
                                            Text = Translate("Pages_Subsription_Pay_button"),
                                            WidthRequest = 400
                                        },
                                        Button.CommandProperty, new Binding("BindingContext.PayCommand", source: MainGrid)),
                                        Button.CommandParameterProperty, new Binding(".")),
                                        IsVisibleProperty, new Binding("IsDebtPaymentEnabled"))
                                    }
                                },
                                IsVisibleProperty, new Binding("IsOnCredit"))
                            }
                        }
                    }
                }
            });
        }

        /// <summary>
        /// Looks up a style by key, first in the page's own Resources and then in the
        /// application's.
        /// </summary>
        private Style GetStyle(string key)
        {
            // A key found on the page ends the search even if its value is not a Style: "as" then
            // gives null, and application resources are never checked.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value as Style;
            // Application.Current may be null, for example when no application object exists. The
            // null-conditional check then skips this lookup.
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value as Style;
            // A missing key returns null. The controls then get Style = null and keep their
            // default look rather than throwing.
            return null;
        }

        /// <summary>
        /// Resolves a localization key through TExtension in code, the same way a markup extension
        /// would in XAML. ProvideValue gets no service provider.
        /// </summary>
        private static string Translate(string key)
        {
            // The result is cast directly to string, so anything other than a string or null would
            // throw an InvalidCastException here.
            return (string)new TExtension { Key = key }.ProvideValue(null);
        }

        /// <summary>
        /// Turns a bare file name into an FFImageLoading image source for an embedded resource.
        /// </summary>
        private static ImageSource SvgResource(string fileName)
        {
            return (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString($"resource://LanlaLor.Resources.{fileName}");
        }

        /// <summary>
        /// Each call returns a new transformation, so no tint object is shared between images or
        /// between cells.
        /// </summary>
        private static TintTransformation AccentTint()
        {
            // With EnableSolidColor set, the image is painted entirely in the accent color from
            // MainStyle instead of being blended with its original colors.
            return new TintTransformation
            {
                EnableSolidColor = true,
                HexColor = MainStyle.ColorAccentHex
            };
        }

        /// <summary>
        /// Sets one binding and returns the same target, so a binding can be added inline inside
        /// collection and object initializers. Nesting calls adds several bindings: the inner call
        /// is applied first. For example, the period label gets its Text binding and then its
        /// TextColor binding. The BindableObject constraint also allows non-visual targets such as
        /// TapGestureRecognizer.
        /// </summary>
        private static T WithBinding<T>(T target, BindableProperty property, BindingBase binding) where T : BindableObject
        {
            // SetBinding only records the binding. Values flow once the target's BindingContext is
            // set, which for a cell is when the list assigns the item. Bindings with an explicit
            // source, such as MainGrid, resolve against that source instead.
            target.SetBinding(property, binding);
            // Returning the same instance, not a copy, is what lets the result be placed straight
            // into Children or GestureRecognizers.
            return target;
        }
    }
}
