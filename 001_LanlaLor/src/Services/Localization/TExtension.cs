/*
 * XAML markup extension that sets a property once to the translation of its Key; unlike
 * TLocExtension, it keeps no record of the target, so the value is not refreshed when the language
 * changes.
 */
using System.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Xaml.Internals;

namespace LanlaLor.Services.Localization
{
    [ContentProperty("Key")]
    public class TExtension : IMarkupExtension
    {
        public string Key { get; set; }
        public int? Count { get; set; }

        public object ProvideValue(System.IServiceProvider serviceProvider)
        {
            if (!string.IsNullOrEmpty(Key))
                return Translator.Translate(Key, Count);
            return "";
        }
    }
}
