namespace LanlaLor.Services.Localization
{
    /// <summary>
    /// Short form of Translator for code: Tx.T("Key").
    /// </summary>
    public static class Tx
    {
        public static string T(string key) => Translator.Translate(key);

        public static string T(string key, CultureInfoExt culture) => Translator.Translate(key, null, culture);

        public static string GetKeyByValue(string value) => Translator.GetKeyByValue(value);
    }
}
