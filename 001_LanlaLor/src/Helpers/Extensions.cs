using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace LanlaLor.Helpers
{
    internal static class Extensions
    {
        /// <summary>
        /// Returns false with default value for a null key or dictionary, a missing key, or a value
        /// not of type T.
        /// </summary>
        public static bool TryGetValue<T>(this IDictionary dict, string key, out T value)
        {
            if (key == null || dict == null) return ReturnDefault(out value);
            if (!dict.Contains(key)) return ReturnDefault(out value);

            var dictValue = dict[key];
            if (dictValue is T result)
            {
                value = result;
                return true;
            }

            return ReturnDefault(out value);
        }

        /// <summary>
        /// The attribute of type T on an enum member, or null.
        /// </summary>
        public static T GetAttributeOfType<T>(this Enum value) where T : Attribute
        {
            var member = value.GetType().GetField(value.ToString());
            return member == null ? null : (T)Attribute.GetCustomAttribute(member, typeof(T));
        }

        /// <summary>
        /// The enum member whose [Description] or name is the given text; default when none is.
        /// </summary>
        public static T GetValueFromDescription<T>(this string description) where T : Enum
        {
            return Enum.GetValues(typeof(T)).Cast<T>().FirstOrDefault(x =>
                x.GetAttributeOfType<DescriptionAttribute>()?.Description == description || x.ToString() == description);
        }

        /// <summary>
        /// Sets the out value to default and returns false so callers can fail in one statement.
        /// </summary>
        internal static bool ReturnDefault<TValue>(out TValue outValue)
        {
            outValue = default(TValue);
            return false;
        }
    }
}
