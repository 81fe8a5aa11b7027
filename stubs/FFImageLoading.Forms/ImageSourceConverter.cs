// Stands in for FFImageLoading.Forms.ImageSourceConverter (package Xamarin.FFImageLoading.Forms).
using System;
using System.IO;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FFImageLoading.Forms
{
    /// <summary>"resource://Asm.Res.Name" → the embedded resource of that name, http(s) → a URI source, anything else → a file.</summary>
    [TypeConversion(typeof(ImageSource))]
    public class ImageSourceConverter : TypeConverter
    {
        const string ResourceScheme = "resource://";

        public override object ConvertFromInvariantString(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
                return null;
            if (value.StartsWith(ResourceScheme, StringComparison.OrdinalIgnoreCase))
            {
                var name = value.Substring(ResourceScheme.Length);
                return ImageSource.FromStream(() => OpenResource(name));
            }
            if (Uri.TryCreate(value, UriKind.Absolute, out var uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
                return ImageSource.FromUri(uri);
            return ImageSource.FromFile(value);
        }

        /// <summary>The first loaded assembly that embeds <paramref name="name"/>; null when none does (a missing placeholder shows nothing).</summary>
        static Stream OpenResource(string name)
        {
            var assembly = AppDomain.CurrentDomain.GetAssemblies()
                .FirstOrDefault(a => !a.IsDynamic && a.GetManifestResourceNames().Contains(name));
            return assembly?.GetManifestResourceStream(name);
        }
    }
}
