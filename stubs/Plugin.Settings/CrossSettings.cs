// Stands in for Xam.Plugins.Settings (package Xam.Plugins.Settings): values stored through the Xamarin.Essentials stand-in's Preferences file, kept across restarts.
using System;
using Plugin.Settings.Abstractions;
using Xamarin.Essentials;

namespace Plugin.Settings
{
    public static class CrossSettings
    {
        public static ISettings Current { get; } = new SettingsImplementation();

        class SettingsImplementation : ISettings
        {
            public string GetValueOrDefault(string key, string defaultValue, string fileName = null) => Preferences.Get(key, defaultValue, fileName);
            public bool GetValueOrDefault(string key, bool defaultValue, string fileName = null) => Preferences.Get(key, defaultValue, fileName);
            public int GetValueOrDefault(string key, int defaultValue, string fileName = null) => Preferences.Get(key, defaultValue, fileName);
            public long GetValueOrDefault(string key, long defaultValue, string fileName = null) => Preferences.Get(key, defaultValue, fileName);
            public DateTime GetValueOrDefault(string key, DateTime defaultValue, string fileName = null) => Preferences.Get(key, defaultValue, fileName);

            public bool AddOrUpdateValue(string key, string value, string fileName = null) { Preferences.Set(key, value, fileName); return true; }
            public bool AddOrUpdateValue(string key, bool value, string fileName = null) { Preferences.Set(key, value, fileName); return true; }
            public bool AddOrUpdateValue(string key, int value, string fileName = null) { Preferences.Set(key, value, fileName); return true; }
            public bool AddOrUpdateValue(string key, long value, string fileName = null) { Preferences.Set(key, value, fileName); return true; }
            public bool AddOrUpdateValue(string key, DateTime value, string fileName = null) { Preferences.Set(key, value, fileName); return true; }
        }
    }
}

namespace Plugin.Settings.Abstractions
{
    /// <summary>
    /// Only string, bool, int, long and DateTime values can be read or written through this stub,
    /// unlike the plugin's own interface, which also declares overloads for types such as double
    /// and Guid and members such as Remove and Clear.
    /// </summary>
    public interface ISettings
    {
        string GetValueOrDefault(string key, string defaultValue, string fileName = null);
        bool GetValueOrDefault(string key, bool defaultValue, string fileName = null);
        int GetValueOrDefault(string key, int defaultValue, string fileName = null);
        long GetValueOrDefault(string key, long defaultValue, string fileName = null);
        DateTime GetValueOrDefault(string key, DateTime defaultValue, string fileName = null);

        bool AddOrUpdateValue(string key, string value, string fileName = null);
        bool AddOrUpdateValue(string key, bool value, string fileName = null);
        bool AddOrUpdateValue(string key, int value, string fileName = null);
        bool AddOrUpdateValue(string key, long value, string fileName = null);
        bool AddOrUpdateValue(string key, DateTime value, string fileName = null);
    }
}
