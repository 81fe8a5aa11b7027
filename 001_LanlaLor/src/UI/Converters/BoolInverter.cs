using System.Globalization;
using Xamarin.Forms;

namespace LanlaLor.UI.Converters
{
    /// <summary>
    /// Inverts a bool both ways; the resource form of Converters.BoolInverter.
    /// </summary>
    public class BoolInverter : IValueConverter
    {
        public object Convert(object value, System.Type targetType, object parameter, CultureInfo culture) => !(bool)value;

        public object ConvertBack(object value, System.Type targetType, object parameter, CultureInfo culture) => !(bool)value;
    }
}
