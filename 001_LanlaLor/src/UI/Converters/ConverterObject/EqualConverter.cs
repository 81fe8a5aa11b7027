using System;
using System.Globalization;
using LanlaLor.DAL.DataObjects;
using Xamarin.Forms;

namespace LanlaLor.UI.Converters.ConverterObject
{
    /// <summary>
    /// True when the value equals the parameter; a subscription price compares its type number.
    /// </summary>
    public class EqualConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var text = value is SubscriptionPriceObject price ? ((int)price.SubscriptionType).ToString() : value?.ToString();
            return text == parameter?.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
