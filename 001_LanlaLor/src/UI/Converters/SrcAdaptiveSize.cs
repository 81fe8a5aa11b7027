using System;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanlaLor.UI.Converters
{
    /// <summary>
    /// Image path or URL → ImageSource, written inline as {converters:SrcAdaptiveSize MinWH=120};
    /// MinWH is the smallest side the image is shown at.
    /// </summary>
    public class SrcAdaptiveSize : IValueConverter, IMarkupExtension<IValueConverter>
    {
        public int MinWH { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            value is string path && !string.IsNullOrWhiteSpace(path) ? (ImageSource)path : null;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => null;

        public IValueConverter ProvideValue(IServiceProvider serviceProvider) => this;

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider) => this;
    }
}
