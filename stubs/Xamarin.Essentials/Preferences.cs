// Stands in for Xamarin.Essentials.Preferences: values kept in a JSON file in the device folder.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace Xamarin.Essentials
{
    /// <summary>
    /// Only string, bool, int, long and DateTime overloads exist here, and there is no Clear.
    /// Xamarin.Essentials Preferences also has double and float overloads and a Clear method.
    /// </summary>
    public static class Preferences
    {
        static readonly object gate = new object();

        static string FileOf(string sharedName) =>
            Path.Combine(DeviceStandIn.Dir("Preferences"), (sharedName ?? "preferences") + ".json");

        static Dictionary<string, string> Load(string sharedName)
        {
            var file = FileOf(sharedName);
            return File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) : new Dictionary<string, string>();
        }

        static void Save(string sharedName, Dictionary<string, string> values)
        {
            var file = FileOf(sharedName);
            File.WriteAllText(file + ".tmp", JsonSerializer.Serialize(values, new JsonSerializerOptions { WriteIndented = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }));
            File.Move(file + ".tmp", file, true);
        }

        static string Read(string key, string sharedName)
        {
            lock (gate)
                return Load(sharedName).TryGetValue(key, out var value) ? value : null;
        }

        static void Write(string key, string value, string sharedName)
        {
            lock (gate)
            {
                var values = Load(sharedName);
                if (value == null)
                    values.Remove(key);
                else
                    values[key] = value;
                Save(sharedName, values);
            }
        }

        public static bool ContainsKey(string key, string sharedName = null) => Read(key, sharedName) != null;

        public static void Remove(string key, string sharedName = null) => Write(key, null, sharedName);

        public static string Get(string key, string defaultValue, string sharedName = null) => Read(key, sharedName) ?? defaultValue;
        public static bool Get(string key, bool defaultValue, string sharedName = null) => bool.TryParse(Read(key, sharedName), out var v) ? v : defaultValue;
        public static int Get(string key, int defaultValue, string sharedName = null) =>
            int.TryParse(Read(key, sharedName), NumberStyles.Integer, CultureInfo.InvariantCulture, out var v) ? v : defaultValue;
        public static long Get(string key, long defaultValue, string sharedName = null) =>
            long.TryParse(Read(key, sharedName), NumberStyles.Integer, CultureInfo.InvariantCulture, out var v) ? v : defaultValue;
        public static DateTime Get(string key, DateTime defaultValue, string sharedName = null) =>
            DateTime.TryParse(Read(key, sharedName), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out var v) ? v : defaultValue;

        public static void Set(string key, string value, string sharedName = null) => Write(key, value, sharedName);
        public static void Set(string key, bool value, string sharedName = null) => Write(key, value.ToString(), sharedName);
        public static void Set(string key, int value, string sharedName = null) => Write(key, value.ToString(CultureInfo.InvariantCulture), sharedName);
        public static void Set(string key, long value, string sharedName = null) => Write(key, value.ToString(CultureInfo.InvariantCulture), sharedName);
        public static void Set(string key, DateTime value, string sharedName = null) => Write(key, value.ToString("O", CultureInfo.InvariantCulture), sharedName);
    }
}
