/*
 * Resolves resource strings across the app's resource managers. It tries a config-prefixed key
 * first, then the plain key, and finally falls back to the key itself. GetKeyByValue does the
 * reverse lookup in the current culture.
 */
using System.Collections;
using System.Linq;
using System.Resources;

namespace LanlaLor.Services.Localization
{
    public static class Translator
    {
        public static string GetKeyByValue(string value)
        {
            foreach (var sm in App.StringResourceManagers)
            {
                // Only the current culture's own resource set is read, because parents are not
                // tried; a value held only in a parent or neutral culture is not found.
                var keysToValues = sm.GetResourceSet(App.CurrentApp.CurrentCulture, true, false)
                    .Cast<DictionaryEntry>()
                    .ToDictionary(r => r.Key.ToString(), r => r.Value.ToString());
                // With no match, FirstOrDefault yields an empty pair whose Key is null, so the
                // next manager is tried.
                string key = keysToValues.FirstOrDefault(x => x.Value == value).Key;

                if (!string.IsNullOrWhiteSpace(key))
                {
                    return key;
                }
            }

            return "";
        }

        public static string Translate(string key, int? count = null, CultureInfoExt culture = null)
        {
            if (string.IsNullOrEmpty(key))
            {
                return "";
            }

            if (!string.IsNullOrEmpty(App.CurrentApp.ConfigPrefix))
            {
                // For key Title and prefix Kids, Title.Kids is tried first, then Title, and then
                // the text Title itself is returned.
                string result = GetStringByKey($"{key}.{App.CurrentApp.ConfigPrefix}", culture);
                if (!string.IsNullOrEmpty(result))
                    return result;
            }

            string text = GetStringByKey(key, culture);
            if (!string.IsNullOrEmpty(text))
                return text;

            return key;
        }

        private static string GetStringByKey(string key, CultureInfoExt culture = null)
        {
            for (int i = 0; i < App.StringResourceManagers.Count; i++)
            {
                // With an explicit culture, the first manager's result is returned as it is, even
                // when empty.
                if (culture != null)
                    return App.StringResourceManagers[i].GetString(key, culture);

                // Each manager is asked for the current culture and then the neutral culture
                // before the next manager is tried, so list order sets priority.
                var currentCultureText = App.StringResourceManagers[i].GetString(key, App.CurrentApp.CurrentCulture);
                if (!string.IsNullOrEmpty(currentCultureText))
                    return currentCultureText;

                var neutralCultureText = App.StringResourceManagers[i].GetString(key, App.CurrentApp.NeutralCulture);
                if (!string.IsNullOrEmpty(neutralCultureText))
                    return neutralCultureText;
            }

            return null;
        }
    }
}
