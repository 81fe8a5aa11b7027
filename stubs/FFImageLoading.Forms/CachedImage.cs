// Stands in for FFImageLoading.Forms.CachedImage (package Xamarin.FFImageLoading.Forms): a Forms Image that keeps FFImageLoading's settings.
using System;
using System.Collections.Generic;
using FFImageLoading.Cache;
using FFImageLoading.Work;
using Xamarin.Forms;

namespace FFImageLoading.Forms
{
    /// <summary>Shows <see cref="Image.Source"/> like a Forms Image; caching, placeholders and transformations are kept, not applied.</summary>
    public class CachedImage : Image
    {
        public TimeSpan? CacheDuration { get; set; }

        [TypeConverter(typeof(ImageSourceConverter))]
        public ImageSource ErrorPlaceholder { get; set; }

        [TypeConverter(typeof(ImageSourceConverter))]
        public ImageSource LoadingPlaceholder { get; set; }

        public LoadingPriority LoadingPriority { get; set; }

        public CacheType? CacheType { get; set; }

        public bool DownsampleToViewSize { get; set; }

        public List<ITransformation> Transformations { get; } = new List<ITransformation>();
    }
}
