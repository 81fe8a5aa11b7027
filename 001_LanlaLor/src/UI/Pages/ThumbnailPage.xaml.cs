/*
 * Shows an image editor with most of its toolbar hidden and relays its results over EventBus:
 * saving sends the edited image as bytes, and leaving the page sends a status-change message.
 */
using LanlaLor.Helpers;
using FFImageLoading;
using Syncfusion.SfImageEditor.XForms;
using Xamarin.Forms.Xaml;

namespace LanlaLor.UI.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ThumbnailPage : BasePage
    {
        public ThumbnailPage()
        {
            InitializeComponent();
            // This runs after InitializeComponent, which creates ImageEditor; passing false hides
            // every toolbar item named in the string.
            ImageEditor.SetToolbarItemVisibility("Back, Text, Add, TextColor, FontFamily, Arial, Noteworthy, Marker Felt, Bradley Hand, SignPainter, Opacity, Path, StrokeThickness, Colors, Opacity, Shape, Rectangle,Undo, Redo, Effects, Hue, Saturation, Brightness, Contrast, Blur and Sharpen", false);
        }

        private void ImageEditor_OnImageSaving(object sender, ImageSavingEventArgs args)
        {
            // The saved stream is turned into a byte array, so receivers get the image bytes
            // rather than the stream.
            EventBus.Send(Consts.SendImageFromEditor, args.Stream.ToByteArray());
        }

        protected override void OnDisappearing()
        {
            EventBus.Send(Consts.ChangeMasterPageStatus);
        }
    }
}
