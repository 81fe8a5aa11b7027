using System.Collections;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;

namespace LanlaLor.UI.Converters
{
    /// <summary>
    /// True unless the value is the last item of the bound Collection (e.g. to hide the separator
    /// after the last row).
    /// </summary>
    public class IsNotLastItemConverter : BindableObject, IValueConverter
    {
        public static readonly BindableProperty CollectionProperty =
            BindableProperty.Create(nameof(Collection), typeof(IEnumerable), typeof(IsNotLastItemConverter));

        public IEnumerable Collection
        {
            get => (IEnumerable)GetValue(CollectionProperty);
            set => SetValue(CollectionProperty, value);
        }

        public object Convert(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            var items = Collection?.Cast<object>().ToList();
            return items == null || items.Count == 0 || !Equals(items[items.Count - 1], value);
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, CultureInfo culture) => null;
    }
}
