using System;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanlaLor.UI.Converters.ConverterObject
{
    /// <summary>
    /// Gives IsNullValue for null and IsNotNullValue otherwise; "True"/"False" texts become bools.
    /// Usable as a markup extension and as a converter.
    /// </summary>
    public class NullConverter : IValueConverter, IMarkupExtension
    {
        public object IsNullValue { get; set; }
        public object IsNotNullValue { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var result = value == null ? IsNullValue : IsNotNullValue;
            return result is string text && bool.TryParse(text, out var b) ? b : result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();

        public object ProvideValue(IServiceProvider serviceProvider) => this;
    }
}
