/*
 * Builds the row template that HomeworkPage uses for each file a client uploaded. Each row has a
 * tappable title, a tinted delete icon and a thin divider. Both tap commands are taken from
 * MainGrid's binding context, and each tap passes the row's own item as its parameter. The
 * divider's visibility goes through a converter that is bound to the file collection on the frame
 * passed in.
 */
using LanlaLor.DAL.DataObjects;
using LanlaLor.Services.Localization;
using LanlaLor.UI.Converters;
using LanlaLor.UI.Styles;
using LanlaLor.ViewModels;
using FFImageLoading.Svg.Forms;
using FFImageLoading.Transformations;
using Plugin.FirebasePushNotification;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanlaLor.UI.Pages
{
    public partial class HomeworkPage : BasePage
    {

        /// <summary>
        /// HomeworkFrame's binding context must expose UploadedByClientFilesFullInfo, because the
        /// divider converter reads the collection from there rather than from the row.
        /// </summary>
        private DataTemplate CreateClientFileTemplate(Frame HomeworkFrame)
        {
            // The factory runs once per row, so every item gets its own views, recognizers and
            // converter instance.
            return new DataTemplate(() =>
            {
                var titleLabel = new Label
                {
                    HeightRequest = 40d,
                    TextColor = Color.Blue,
                    VerticalTextAlignment = TextAlignment.Center
                };
                titleLabel.SetBinding(Label.TextProperty, "Title");

                var selectTap = new TapGestureRecognizer();
                // The source is MainGrid because a row's BindingContext is the file item itself,
                // not the page's view model; the "." binding below hands that item to the command.
                selectTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.SelectFileCommand", source: MainGrid));
                selectTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
                titleLabel.GestureRecognizers.Add(selectTap);

                var deleteImage = new SvgCachedImage
                {
                    Margin = new Thickness(0d, 0d, 10d, 0d),
                    HeightRequest = 20d,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    VerticalOptions = LayoutOptions.Center,
                    WidthRequest = 20d
                };
                // The icon comes from an embedded SVG resource through FFImageLoading's converter
                // and is then tinted solid with the accent colour.
                deleteImage.SetValue(SvgCachedImage.SourceProperty,
                    new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("resource://LanlaLor.Resources.times-solid.svg"));
                deleteImage.Transformations.Add(new TintTransformation
                {
                    EnableSolidColor = true,
                    HexColor = MainStyle.ColorAccentHex
                });

                var deleteTap = new TapGestureRecognizer();
                deleteTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.DeleteFileCommand", source: MainGrid));
                deleteTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
                deleteImage.GestureRecognizers.Add(deleteTap);

                var rowLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
                rowLayout.Children.Add(titleLabel);
                rowLayout.Children.Add(deleteImage);

                // The converter gets the whole file list, so the divider's visibility can depend
                // on where this row's item sits in that list.
                var lastItemConverter = new IsNotLastItemConverter();
                lastItemConverter.SetBinding(IsNotLastItemConverter.CollectionProperty,
                    new Binding("BindingContext.UploadedByClientFilesFullInfo", source: HomeworkFrame));

                var separator = new BoxView
                {
                    HeightRequest = 1d,
                    Opacity = 0.2,
                    Color = Color.Black
                };
                separator.SetBinding(VisualElement.IsVisibleProperty, new Binding(".", converter: lastItemConverter));

                var itemLayout = new StackLayout();
                itemLayout.Children.Add(rowLayout);
                itemLayout.Children.Add(separator);
                return itemLayout;
            });
        }
    }
}
