/*
 * Turns any binding value into true when it is non-null and false when it is null.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace LanlaLor.UI.Converters
{
    public class IsNotNullConverter : IValueConverter
    {
        /// <summary>
        /// Only null counts as false: an empty string or a zero still gives true.
        /// </summary>
        public object Convert(object value, System.Type targetType, object parameter, CultureInfo culture) => value != null;

        /// <summary>
        /// Has no reverse mapping and returns null whatever the input.
        /// </summary>
        public object ConvertBack(object value, System.Type targetType, object parameter, CultureInfo culture) => null;
    }
}
