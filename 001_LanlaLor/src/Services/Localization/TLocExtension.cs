/*
 * XAML markup extension that translates its Key and records which object and property received the
 * text. UpdateLocale can then write fresh translations into every target that is still alive, for
 * example after the app culture changes. ProvideValue registers targets, and UpdateLocale replays
 * them through reflection.
 */
using System.Collections.Generic;
using System.Reflection;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Xaml.Internals;

namespace LanlaLor.Services.Localization
{
    [ContentProperty("Key")]
    public class TLocExtension : IMarkupExtension
    {
        /// <summary>
        /// Shared by all instances; targets are held through weak references, so registering them
        /// does not keep pages alive.
        /// </summary>
        private static List<LocItem> _local = new List<LocItem>();

        public string Key { get; set; }

        public static void UpdateLocale()
        {
            foreach (LocItem locItem in _local)
            {
                // Collected targets are skipped here, but they are only removed from the list in
                // ProvideValue.
                if (!locItem.VisualElement.TryGetTarget(out object target))
                    continue;
                // The property is looked up by its stored name, so a bindable property needs a
                // public CLR property with the same name.
                PropertyInfo pr = target.GetType().GetRuntimeProperty(locItem.PropertyName);
                var text = Translator.Translate(locItem.Key);
                pr.SetValue(target, text);
            }
        }

        public object ProvideValue(System.IServiceProvider serviceProvider)
        {
            if (string.IsNullOrEmpty(Key))
                return "";

            var targetProvider = (serviceProvider as XamlServiceProvider)?.GetService(typeof(IProvideValueTarget)) as IProvideValueTarget;

            var targetObject = targetProvider?.TargetObject;

            var bindableProperty = targetProvider?.TargetProperty as BindableProperty;
            var propertyInfo = targetProvider?.TargetProperty as PropertyInfo;
            LocItem loc = new LocItem
            {
                PropertyName = bindableProperty?.PropertyName ?? propertyInfo?.Name,
                Key = Key,
                VisualElement = targetObject == null ? null : new System.WeakReference<object>(targetObject)
            };

            // Prunes entries whose targets were collected, so the list does not keep growing with
            // discarded pages.
            _local.RemoveAll(l => !l.VisualElement.TryGetTarget(out _));
            if (!string.IsNullOrEmpty(loc.PropertyName) && !string.IsNullOrEmpty(loc.Key) && loc.VisualElement != null)
                _local.Add(loc);

            return Translator.Translate(Key);
        }

        private class LocItem
        {
            public System.WeakReference<object> VisualElement;
            public string PropertyName;
            public string Key;
        }
    }
}
