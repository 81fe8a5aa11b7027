/*
 * Builds, in code, the data template for each education material in a list. Each item is a styled
 * frame holding a grid with two auto-height rows. The top row is a tappable block with a cached
 * icon, the title, and a read button. The bottom row is a mark-as-read badge. The commands for the
 * tap, the button and the badge are bound through the binding context of the element named
 * "MainGrid", so they run on the page's view model rather than on the item. Styles and the font
 * family come from the page's resources first, then from the application's.
 */
using LanlaLor.DAL.DataObjects;
using LanlaLor.Services.Localization;
using System;
using Xamarin.Forms;

namespace LanlaLor.UI.Pages
{
    public partial class EducationMaterialsPage : BasePage
    {
        /// <summary>
        /// Looks in the page's own dictionary first, so a page-level entry overrides an
        /// application-wide one with the same key. A key missing from the page goes to the
        /// application dictionary's indexer, which has no existence check here.
        /// </summary>
        private object GetStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }

        internal object LoadDataTemplate()
        {
            // The factory lambda runs once for each item view the list creates. Each item gets its
            // own fresh controls, and the "MainGrid" lookups happen at that time.
            return new DataTemplate(() =>
            {
                var mainStackLayout = new StackLayout();
                {
                    var mainFrame = new Frame();
                    mainFrame.Style = (Xamarin.Forms.Style)GetStaticResource("ListItemStyle");

                    var mainGrid = new Grid();
                    {
                        // Parses to two Auto rows. The content block stays in the default row 0,
                        // and the badge frame is placed in row 1, so each row is only as tall as
                        // its contents.
                        mainGrid.RowDefinitions = new RowDefinitionCollectionTypeConverter().ConvertFromInvariantString("Auto, Auto") as RowDefinitionCollection;
                        {
                            var contentStackLayout = new StackLayout();

                            var tapGestureRecognizer = new TapGestureRecognizer();
                            // The item's binding context is the material itself, so the command is
                            // reached through the named element's BindingContext. Without the
                            // explicit source, the path would resolve against the material and
                            // find no command.
                            tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.SelectMaterialCommand", source: this.FindByName<Element>("MainGrid")));
                            // The path "." passes the whole material object as the parameter, not
                            // one of its properties.
                            tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                            contentStackLayout.GestureRecognizers.Add(tapGestureRecognizer);

                            var stackLayout = new StackLayout
                            {
                                Orientation = StackOrientation.Horizontal,
                            };

                            var image = new FFImageLoading.Forms.CachedImage
                            {
                                CacheDuration = TimeSpan.FromDays(14),
                                HeightRequest = 50,
                                HorizontalOptions = LayoutOptions.Center
                            };
                            // Binds to the whole item, so the converter can choose the icon from
                            // any of the material's fields.
                            image.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty, new Binding(".", converter: Converters.Converters.EducationMaterialIconConverter));
                            image.VerticalOptions = LayoutOptions.Start;
                            image.WidthRequest = 50;
                            stackLayout.Children.Add(image);

                            var label1 = new Label
                            {
                                Margin = new Thickness(10, 0, 0, 0),
                                FontSize = (double)new FontSizeConverter().ConvertFromInvariantString("Medium"),
                                LineBreakMode = LineBreakMode.WordWrap
                            };
                            label1.SetBinding(Label.TextProperty, new Binding("Title"));
                            label1.TextColor = LanlaLor.UI.Styles.MainStyle.BlackColor;
                            label1.VerticalOptions = LayoutOptions.Start;
                            stackLayout.Children.Add(label1);

                            contentStackLayout.Children.Add(stackLayout);

                            var readStackLayout = new StackLayout();
                            // The inverter shows this block only while IsRead is false. Reading a
                            // material hides the read button without touching the button's own
                            // visibility.
                            readStackLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsRead", converter: Converters.Converters.BoolInverter));
                            {
                                var button = new Button();
                                button.SetBinding(Button.CommandProperty, new Binding("BindingContext.ReadMessageCommand", source: this.FindByName<Element>("MainGrid")));
                                button.SetBinding(Button.CommandParameterProperty, new Binding("."));
                                button.HeightRequest = 40;
                                button.HorizontalOptions = LayoutOptions.FillAndExpand;
                                // The converter's outputs are given as the strings "False" and
                                // "True". A null PublishingId hides the button, so it shows only
                                // for unread materials that have a publishing id.
                                button.SetBinding(VisualElement.IsVisibleProperty, new Binding("PublishingId", converter: new Converters.ConverterObject.NullConverter { IsNullValue = "False", IsNotNullValue = "True" }));
                                button.Style = (Xamarin.Forms.Style)GetStaticResource("BigButton");
                                // The localized text is fetched once, as a plain string, when each
                                // item view is built. ProvideValue gets a null service provider.
                                button.Text = (string)new TExtension { Key = "Pages_WebViewerPage_Read" }.ProvideValue(null);
                                readStackLayout.Children.Add(button);
                            }
                            contentStackLayout.Children.Add(readStackLayout);

                            mainGrid.Children.Add(contentStackLayout);

                            {
                                var frame = new Frame();
                                // Sets the attached Grid.Row so the badge sits in the second auto
                                // row, below the content block.
                                frame.SetValue(Grid.RowProperty, 1);
                                frame.Padding = new Thickness(5, 0, 5, 0);
                                frame.BackgroundColor = new Xamarin.Forms.Color(0.12156862765550613, 0.7372549176216125, 0.03921568766236305, 1.0);
                                frame.CornerRadius = (float)4.0;
                                frame.HasShadow = false;
                                frame.HeightRequest = 25;
                                frame.HorizontalOptions = LayoutOptions.Start;
                                // The converter receives the whole material and decides on its own
                                // whether the badge appears.
                                frame.SetBinding(VisualElement.IsVisibleProperty, new Binding(".", converter: Converters.Converters.IsMaterialReadButtonVisible));

                                var markAsReadTapGestureRecognizer = new TapGestureRecognizer();
                                markAsReadTapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.MarkAsReadCommand", source: this.FindByName<Element>("MainGrid")));
                                // Unlike the select and read commands, this one gets only the
                                // PublishingId, not the material object.
                                markAsReadTapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("PublishingId"));
                                frame.GestureRecognizers.Add(markAsReadTapGestureRecognizer);

                                var markAsReadStackLayout = new StackLayout();
                                markAsReadStackLayout.Padding = new Thickness(0);
                                markAsReadStackLayout.Orientation = StackOrientation.Horizontal;
                                markAsReadStackLayout.VerticalOptions = LayoutOptions.Center;

                                // The glyph is drawn from the font family named by the
                                // "FontAwesomeSolid900" resource, sized 14 and coloured white to
                                // stand out on the badge background.
                                var fontImageSource = new FontImageSource
                                {
                                    FontFamily = (string)GetStaticResource("FontAwesomeSolid900"),
                                    Glyph = "\uf00c",
                                    Size = (double)new FontSizeConverter().ConvertFromInvariantString("14"),
                                    Color = Xamarin.Forms.Color.White
                                };

                                var checkImage = new Image();
                                checkImage.Source = fontImageSource;
                                markAsReadStackLayout.Children.Add(checkImage);

                                var label = new Label
                                {
                                    FontSize = (double)new FontSizeConverter().ConvertFromInvariantString("12"),
                                    Text = (string)new TExtension { Key = "Pages_Education_Materials_MarkAsRead" }.ProvideValue(null),
                                    TextColor = Xamarin.Forms.Color.White
                                };
                                markAsReadStackLayout.Children.Add(label);

                                frame.Content = markAsReadStackLayout;
                                mainGrid.Children.Add(frame);
                            }
                        }
                    }

                    // The grid is set as the frame's content only after both rows are filled. The
                    // outer stack layout is what the template returns as the item's root view.
                    mainFrame.Content = mainGrid;
                    mainStackLayout.Children.Add(mainFrame);
                }
                return mainStackLayout;
            });
        }
    }
}
