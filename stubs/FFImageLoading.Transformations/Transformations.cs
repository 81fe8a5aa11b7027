// Stands in for the transformations of package Xamarin.FFImageLoading.Transformations: the values are kept, nothing is drawn.
using FFImageLoading.Work;

namespace FFImageLoading.Transformations
{
    public class TintTransformation : ITransformation
    {
        public bool EnableSolidColor { get; set; }

        /// <summary>"#RRGGBB".</summary>
        public string HexColor { get; set; }
    }

    public class CircleTransformation : ITransformation
    {
    }
}
