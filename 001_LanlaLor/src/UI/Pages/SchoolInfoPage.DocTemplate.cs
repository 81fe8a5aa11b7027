/*
 * Builds the item template for a list of documents on the school info page. Each item becomes a
 * rounded card in the primary color with a white contract icon and the item's DisplayNameWithDate
 * text. Tapping the card runs OpenSchoolOfertContractCommand from the page's view model, with the
 * tapped item as its parameter.
 */
using Xamarin.Essentials;
using LanlaLor.UI.Styles;
using LanlaLor.UI.Views.DefaultStates;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using LanlaLor.DAL.DataObjects;

namespace LanlaLor.UI.Pages
{
    public partial class SchoolInfoPage : BasePage
    {
        private DataTemplate CreateDocTemplate()
        {
            // The factory lambda runs once for each rendered item, so every item gets its own
            // card, recognizer and bindings instead of sharing views.
            return new DataTemplate(() =>
            {

                var docCard = new Frame
                {
                    Margin = new Thickness(5, 5, 10, 0),
                    Padding = new Thickness(10),
                    BackgroundColor = MainStyle.ColorPrimary,
                    CornerRadius = 5,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                };
                {
                    var tapDoc = new TapGestureRecognizer()
                    {
                        NumberOfTapsRequired = 1
                    };
                    // The command lives on the page's BindingContext rather than on the item, so
                    // the binding reaches it through MainGrid; the item's own context would not
                    // resolve this path.
                    tapDoc.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.OpenSchoolOfertContractCommand", source: MainGrid));
                    // The "." path passes the whole bound item as the parameter, so the command
                    // receives the document that was tapped.
                    tapDoc.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                    docCard.GestureRecognizers.Add(tapDoc);
                    var stackDoc = new StackLayout()
                    {
                        Orientation = StackOrientation.Horizontal,
                        Spacing = 10
                    };
                    {
                        var icDoc = new FFImageLoading.Svg.Forms.SvgCachedImage()
                        {
                            Source = (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("resource://LanlaLor.Resources.file-contract-solid.svg"),
                            HeightRequest = 20,
                            HorizontalOptions = LayoutOptions.Center,
                            VerticalOptions = LayoutOptions.Center,
                        };
                        {
                            // The solid tint recolors the SVG white so it matches the label text
                            // on the primary background.
                            icDoc.Transformations.Add(new FFImageLoading.Transformations.TintTransformation { EnableSolidColor = true, HexColor = MainStyle.WhiteColorHex });
                        };
                        stackDoc.Children.Add(icDoc);

                        // InputTransparent lets taps on the text fall through to the card's tap
                        // recognizer.
                        var lbDoc = new Label()
                        {
                            InputTransparent = true,
                            TextColor = MainStyle.WhiteColor
                        };
                        {
                            lbDoc.SetBinding(Label.TextProperty, new Binding("DisplayNameWithDate"));
                        };
                        stackDoc.Children.Add(lbDoc);
                    };
                    docCard.Content = stackDoc;
                };
                return docCard;
            });
        }

    }
}
