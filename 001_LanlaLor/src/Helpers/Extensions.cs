using System;
using System.Collections;
using System.Collections.Generic;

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
        /// Sets the out value to default and returns false so callers can fail in one statement.
        /// </summary>
        internal static bool ReturnDefault<TtV>(out TtV outValue)
        {
            outValue = default(TtV);
            return false;
        }
    }
}
