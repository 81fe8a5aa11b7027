/*
 * Builds, in code, the cell that shows each cart item in the page's ListView, and reloads the cart
 * whenever the page reappears after its first showing. CreateCartItemCell lays out one card per
 * item and binds its labels, image and visibility flags to properties of that item. Taps on the
 * card and its buttons use gestures from CreateItemCommandGesture, which bind to commands on the
 * ListView's BindingContext and pass the tapped item as the parameter. CreateQuantityButton and
 * CreateIcon build the small tinted SVG buttons, and FindStyle looks up the card style by key.
 */
using System.Windows.Input;
using LanlaLor.DAL.DataObjects;
using LanlaLor.DAL.DataObjects.Store;
using LanlaLor.UI.Styles;
using LanlaLor.ViewModels;
using LanlaLor.ViewModels.Store;
using FFImageLoading.Forms;
using FFImageLoading.Svg.Forms;
using FFImageLoading.Transformations;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using Style = Xamarin.Forms.Style;

namespace LanlaLor.UI.Pages.Store
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StoreCartPage : BasePage
    {
        public StoreCartPage()
        {
            InitializeComponent();
            // ListView is only available after InitializeComponent has run, so the template is
            // assigned here; the factory is called each time the list needs a new cell.
            ListView.ItemTemplate = new DataTemplate(CreateCartItemCell);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Refreshes the cart every time the page comes back, so changes made elsewhere, such
            // as on item details, show up on return.
            if (!_firstAppearing && BindingContext is StoreCartViewModel viewModel)
                viewModel.LoadDataAsync();
            // The first appearance does not reload the cart here; only later appearances call
            // LoadDataAsync, because this flag is cleared after the first call.
            _firstAppearing = false;
        }

        /// <summary>
        /// Starts true and is set to false at the end of the first OnAppearing, so it stays false
        /// for the rest of the page's life.
        /// </summary>
        private bool _firstAppearing = true;

        private ViewCell CreateCartItemCell()
        {
            // Banner shown at the top of the card only while the item's
            // IsBeingProcessedByPaymentSystem flag is true.
            var paymentNotice = new StackLayout
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    new Frame
                    {
                        Padding = new Thickness(8),
                        BackgroundColor = Color.Bisque,
                        CornerRadius = 8,
                        Content = new Label
                        {
                            FontSize = 16,
                            HorizontalOptions = LayoutOptions.EndAndExpand,
                            Text = "Обрабатывается платежной системой",
                            TextColor = Color.Black
                        }
                    }
                }
            };
            paymentNotice.SetBinding(VisualElement.IsVisibleProperty, "IsBeingProcessedByPaymentSystem");

            var preview = new CachedImage
            {
                HeightRequest = 140,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                WidthRequest = 140
            };
            // CachedImage loads the preview from the item's ItemPreviewPath at a fixed 140 by 140
            // size.
            preview.SetBinding(CachedImage.SourceProperty, "ItemPreviewPath");

            var itemName = new Label
            {
                Margin = new Thickness(0, 0, 10, 0),
                FontSize = 16,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                TextColor = MainStyle.ColorPrimary,
                WidthRequest = 300
            };
            itemName.SetBinding(Label.TextProperty, "ItemName");

            var characteristics = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            // The item's ItemCharacteristicValues collection supplies one child per value, and the
            // list's visibility depends on that same collection through the CheckArrayHasItem
            // converter.
            characteristics.SetBinding(BindableLayout.ItemsSourceProperty, "ItemCharacteristicValues");
            characteristics.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("ItemCharacteristicValues", converter: Converters.Converters.CheckArrayHasItem));
            // Each characteristic value is built from CreateCharacteristicValueLabel, defined in
            // the other part of this partial class.
            BindableLayout.SetItemTemplate(characteristics, new DataTemplate(CreateCharacteristicValueLabel));

            // Shows the quantity as plain text in the read-only row used during payment
            // processing.
            var quantityValue = new Label
            {
                FontSize = 14,
                TextColor = MainStyle.BlackColor
            };
            quantityValue.SetBinding(Label.TextProperty, "Quantity");

            var quantityInfo = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    new Label
                    {
                        FontSize = 14,
                        MinimumWidthRequest = 80,
                        Text = "Количество",
                        TextColor = MainStyle.BlackColor
                    },
                    new Label
                    {
                        Margin = new Thickness(-5, 0, 0, 0),
                        FontSize = 14,
                        Text = ":",
                        TextColor = MainStyle.BlackColor
                    },
                    quantityValue
                }
            };
            // The label row is tied directly to IsBeingProcessedByPaymentSystem, while the editor
            // below uses the same flag through BoolInverter; the two rows are meant to alternate,
            // not appear together.
            quantityInfo.SetBinding(VisualElement.IsVisibleProperty, "IsBeingProcessedByPaymentSystem");

            // The entry is read-only, so the quantity changes only through the minus and plus
            // buttons and their commands.
            var quantityEntry = new Entry
            {
                Margin = new Thickness(0, -10, 0, 0),
                BackgroundColor = MainStyle.WhiteColor,
                HeightRequest = 60,
                IsReadOnly = true,
                Keyboard = Keyboard.Numeric,
                TextColor = Color.Black,
                VerticalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = 80
            };
            quantityEntry.SetBinding(Entry.TextProperty, "Quantity");

            var quantityEditor = new StackLayout
            {
                Margin = Device.RuntimePlatform == Device.iOS ? new Thickness(0, 10, 0, 10) : default(Thickness),
                HeightRequest = 40,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    CreateQuantityButton("resource://LanlaLor.Resources.minus-solid.svg", "BindingContext.QuantityMinusCommand"),
                    new StackLayout { Children = { quantityEntry } },
                    CreateQuantityButton("resource://LanlaLor.Resources.plus-solid.svg", "BindingContext.QuantityPlusCommand")
                }
            };
            quantityEditor.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("IsBeingProcessedByPaymentSystem", converter: Converters.Converters.BoolInverter));

            var totalCost = new Label
            {
                FontAttributes = FontAttributes.Bold,
                FontSize = 20,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                TextColor = MainStyle.BlackColor
            };
            // TotalCost is formatted for display by SumAsStringConverter instead of being shown as
            // a raw number.
            totalCost.SetBinding(Label.TextProperty,
                new Binding("TotalCost", converter: Converters.Converters.SumAsStringConverter));

            var deleteButton = new Frame
            {
                Margin = new Thickness(40, 0, 0, 0),
                Padding = new Thickness(5),
                BackgroundColor = Color.Red,
                HeightRequest = 20,
                MinimumWidthRequest = 20,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 20,
                Content = CreateIcon("resource://LanlaLor.Resources.trash-alt-regular.svg", MainStyle.WhiteColorHex)
            };
            // The delete button sits inside the card, which has its own tap gesture for
            // ItemDetailCommand; both send the same cart item as the parameter.
            deleteButton.GestureRecognizers.Add(CreateItemCommandGesture("BindingContext.DeleteItemCommand"));

            var card = new Frame
            {
                Style = FindStyle("ListItemStyle"),
                Content = new StackLayout
                {
                    Padding = new Thickness(10, 10, 0, 10),
                    Children =
                    {
                        new StackLayout
                        {
                            Children =
                            {
                                paymentNotice,
                                preview,
                                itemName,
                                characteristics,
                                quantityInfo,
                                quantityEditor,
                                new StackLayout
                                {
                                    Orientation = StackOrientation.Horizontal,
                                    Children = { totalCost, deleteButton }
                                }
                            }
                        }
                    }
                }
            };
            // Tapping anywhere on the card runs ItemDetailCommand with this cell's item.
            card.GestureRecognizers.Add(CreateItemCommandGesture("BindingContext.ItemDetailCommand"));

            return new ViewCell { View = card };
        }

        /// <summary>
        /// Builds a square button in the accent color with a black-tinted icon, and wires its tap
        /// to the view-model command found at commandPath.
        /// </summary>
        private Frame CreateQuantityButton(string iconResource, string commandPath)
        {
            var button = new Frame
            {
                Padding = new Thickness(5),
                BackgroundColor = MainStyle.ColorAccent,
                WidthRequest = 35,
                Content = CreateIcon(iconResource, MainStyle.BlackColorHex)
            };
            button.GestureRecognizers.Add(CreateItemCommandGesture(commandPath));
            return button;
        }

        private TapGestureRecognizer CreateItemCommandGesture(string commandPath)
        {
            var gesture = new TapGestureRecognizer();
            // Using the ListView as the source means the path is evaluated against the list's
            // BindingContext, not the cell's item, which lets every cell reach shared page-level
            // commands.
            gesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(commandPath, source: ListView));
            // The "." path binds the parameter to the cell's own BindingContext, which is the cart
            // item, so the command knows which row was tapped.
            gesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
            return gesture;
        }

        /// <summary>
        /// Produces a 14 by 14 SVG icon from an embedded resource, recolored to tintHex.
        /// </summary>
        private static SvgCachedImage CreateIcon(string resource, string tintHex)
        {
            return new SvgCachedImage
            {
                HeightRequest = 14,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Source = (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString(resource),
                WidthRequest = 14,
                Transformations =
                {
                    new TintTransformation { EnableSolidColor = true, HexColor = tintHex }
                }
            };
        }

        private Style FindStyle(string key)
        {
            // Page-level resources are searched first and application-wide resources second, so a
            // page entry with the same key takes precedence. If the key is found but the value is
            // not a Style, the cast yields null. A missing key also returns null, and a null style
            // leaves the frame's own settings unchanged.
            if (Resources.TryGetValue(key, out var value) || Application.Current.Resources.TryGetValue(key, out value))
                return value as Style;
            return null;
        }
    }
}
