using System;
using System.Globalization;
using Xamarin.Forms;

namespace LanlaLor.UI.Converters
{
    /// <summary>
    /// Formats a date in the app's current language; the parameter is the format string.
    /// </summary>
    public class LocalizedDateConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            (value as IFormattable)?.ToString(parameter as string, (IFormatProvider)App.CurrentApp?.CurrentCulture ?? culture) ?? value;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => null;
    }
}
