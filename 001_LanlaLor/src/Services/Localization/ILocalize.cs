/*
 * Contract to read the current culture and to set the locale.
 */
using System.Globalization;

namespace LanlaLor.Services.Localization
{
    public interface ILocalize
    {
        CultureInfo GetCurrentCultureInfo();
        void SetLocale(CultureInfo ci);
    }
}
