/*
 * Culture that displays its native name, with the first letter upper-cased and the rest
 * lower-cased, followed by its two-letter language code in parentheses.
 */
using System.Globalization;

namespace LanlaLor.Services.Localization
{
    public sealed class CultureInfoExt : CultureInfo
    {
        public string NameExt { get; set; }
        public CultureInfoExt(string name)
            : base(name)
        {
            NameExt = NativeName.Substring(0, 1).ToUpper() + NativeName.Substring(1).ToLower();
        }
        public override string ToString()
        {
            return $"{NameExt} ({TwoLetterISOLanguageName})";
        }
    }
}
