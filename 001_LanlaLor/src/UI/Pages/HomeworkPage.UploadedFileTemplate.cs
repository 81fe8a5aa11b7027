/*
 * Builds the row template for a page's list of uploaded homework files. Each row shows the file's
 * title as a tappable label that runs the page's SelectFileCommand, and a faint separator whose
 * visibility a converter decides by checking the row's item against the frame's file collection.
 */
using LanlaLor.DAL.DataObjects;
using LanlaLor.Services;
using LanlaLor.Services.Localization;
using LanlaLor.UI.Controls;
using LanlaLor.UI.Converters;
using LanlaLor.UI.Helpers;
using LanlaLor.ViewModels;

using NativeMedia;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanlaLor.UI.Pages
{
    public partial class HomeworkPage : BasePage
    {
        /// <summary>
        /// Row template for an uploaded homework file: a tappable title and a separator
        /// that is hidden after the last file.
        /// </summary>
        private DataTemplate CreateUploadedFileTemplate(Frame HomeworkFrame)
        {
            // The factory runs once per created row, so each row gets its own label, tap
            // recognizer and converter instances.
            return new DataTemplate(() =>
            {
                var layout = new StackLayout();

                var titleLabel = new Label
                {
                    HeightRequest = 40,
                    TextColor = Color.Blue,
                    VerticalTextAlignment = TextAlignment.Center
                };
                titleLabel.SetBinding(Label.TextProperty, nameof(UploadedFilesFullInfoObject.Title));

                var selectFileTap = new TapGestureRecognizer();
                // The source is MainGrid because a row's own BindingContext is the file item; the
                // command is reached through the grid's context instead.
                selectFileTap.SetBinding(TapGestureRecognizer.CommandProperty,
                    new Binding("BindingContext.SelectFileCommand", source: MainGrid));
                // "." passes the row's file item itself as the command parameter.
                selectFileTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
                titleLabel.GestureRecognizers.Add(selectFileTap);
                layout.Children.Add(titleLabel);

                var separator = new BoxView
                {
                    HeightRequest = 1,
                    Opacity = 0.2,
                    Color = Color.Black
                };

                // The converter is bound to the list on HomeworkFrame's context so it can compare
                // each row's item against that collection.
                var isNotLastItemConverter = new IsNotLastItemConverter();
                isNotLastItemConverter.SetBinding(IsNotLastItemConverter.CollectionProperty,
                    new Binding("BindingContext.UploadedFilesFullInfo", source: HomeworkFrame));

                // "." hands the whole item to the converter rather than a property of it.
                separator.SetBinding(VisualElement.IsVisibleProperty,
                    new Binding(".", converter: isNotLastItemConverter));
                layout.Children.Add(separator);

                return layout;
            });
        }
    }
}
