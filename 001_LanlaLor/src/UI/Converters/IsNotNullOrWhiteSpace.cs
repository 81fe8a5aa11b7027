using System.Globalization;
using Xamarin.Forms;

namespace LanlaLor.UI.Converters
{
    /// <summary>
    /// True when the value, as text, has visible characters.
    /// </summary>
    public class IsNotNullOrWhiteSpace : IValueConverter
    {
        public object Convert(object value, System.Type targetType, object parameter, CultureInfo culture) => !string.IsNullOrWhiteSpace(value?.ToString());

        public object ConvertBack(object value, System.Type targetType, object parameter, CultureInfo culture) => null;
    }
}
