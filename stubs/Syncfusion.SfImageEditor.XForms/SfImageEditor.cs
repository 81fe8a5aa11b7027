// Stands in for SfImageEditor, ImageSavingEventArgs and ImageEditorResourceManager of package Syncfusion.Xamarin.SfImageEditor.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Resources;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Syncfusion.SfImageEditor.XForms
{
    /// <summary>
    /// Holds the image; no editing tools are drawn. Drawn with plain Forms views: a Label naming the image and the toolbar's
    /// "Save" Button, whose click runs <see cref="Save"/>: the image's bytes are read (file, URL or stream) and handed to
    /// <see cref="ImageSaving"/>.
    /// </summary>
    public class SfImageEditor : ContentView
    {
        public static readonly BindableProperty SourceProperty =
            BindableProperty.Create(nameof(Source), typeof(ImageSource), typeof(SfImageEditor), propertyChanged: (b, o, n) => ((SfImageEditor)b).ShowImage());

        static readonly HttpClient Http = new HttpClient();

        readonly Label image = new Label();
        readonly Button save = new Button { Text = "Save" };
        readonly HashSet<string> hidden = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        public SfImageEditor()
        {
            save.Clicked += (s, e) => Save();
            Content = new StackLayout { Children = { image, save } };
            ShowImage();
        }

        public event EventHandler<ImageSavingEventArgs> ImageSaving;

        public ImageSource Source { get => (ImageSource)GetValue(SourceProperty); set => SetValue(SourceProperty, value); }

        /// <summary>Hides or shows the comma-separated toolbar items ("Save", "Text", "Undo", ...).</summary>
        public void SetToolbarItemVisibility(string toolbarItemNames, bool visible)
        {
            foreach (var name in toolbarItemNames.Split(',').Select(n => n.Trim()))
            {
                if (visible)
                    hidden.Remove(name);
                else
                    hidden.Add(name);
            }
            ShowImage();
        }

        /// <summary>Reads the image's bytes and raises <see cref="ImageSaving"/> with them.</summary>
        public async void Save()
        {
            var bytes = await ReadSource(Source);
            ImageSaving?.Invoke(this, new ImageSavingEventArgs { Stream = new MemoryStream(bytes) });
        }

        static async Task<byte[]> ReadSource(ImageSource source)
        {
            switch (source)
            {
                case FileImageSource file:
                    return await File.ReadAllBytesAsync(file.File);
                case UriImageSource uri:
                    return await Http.GetByteArrayAsync(uri.Uri);
                case StreamImageSource stream:
                    using (var data = await stream.Stream(CancellationToken.None))
                    using (var copy = new MemoryStream())
                    {
                        await data.CopyToAsync(copy);
                        return copy.ToArray();
                    }
                default:
                    return Array.Empty<byte>();
            }
        }

        void ShowImage()
        {
            image.Text = Source switch
            {
                FileImageSource file => $"Image: {file.File}",
                UriImageSource uri => $"Image: {uri.Uri}",
                null => "No image",
                _ => "Image"
            };
            save.IsVisible = Source != null && !hidden.Contains("Save");
        }
    }

    public class ImageSavingEventArgs : EventArgs
    {
        public Stream Stream { get; internal set; }
    }

    public static class ImageEditorResourceManager
    {
        public static ResourceManager Manager { get; set; }
    }
}
