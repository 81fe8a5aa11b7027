// Stands in for FFImageLoading.Svg.Forms.SvgCachedImage (package Xamarin.FFImageLoading.Svg.Forms).
using FFImageLoading.Forms;

namespace FFImageLoading.Svg.Forms
{
    /// <summary>A <see cref="CachedImage"/> for SVG sources; a bound string (path, URL or raw SVG markup) is kept as the source text.</summary>
    public class SvgCachedImage : CachedImage
    {
    }
}
