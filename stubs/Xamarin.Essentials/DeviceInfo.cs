// Stands in for Xamarin.Essentials AppInfo, VersionTracking, DeviceInfo and DevicePlatform: this device is an Android phone with the app installed.
using System;

namespace Xamarin.Essentials
{
    public static class AppInfo
    {
        /// <summary>The app id (the one its store page names).</summary>
        public static string PackageName => "com.example.cabinetapp";
    }

    public static class VersionTracking
    {
        const string SharedName = "xamarin.essentials.versiontracking";

        /// <summary>Remembers every version this device has run, as the real Track() does.</summary>
        public static void Track()
        {
            var versions = Preferences.Get("VersionTracking.Versions", "", SharedName);
            if (Array.IndexOf(versions.Split('|'), CurrentVersion) < 0)
                Preferences.Set("VersionTracking.Versions", versions.Length == 0 ? CurrentVersion : versions + "|" + CurrentVersion, SharedName);
        }

        /// <summary>The installed app's version.</summary>
        public static string CurrentVersion => "1.0.0";
    }

    public static class DeviceInfo
    {
        public static DevicePlatform Platform => DevicePlatform.Android;
    }

    public readonly struct DevicePlatform : IEquatable<DevicePlatform>
    {
        readonly string name;

        DevicePlatform(string name) => this.name = name;

        public static DevicePlatform Android { get; } = new DevicePlatform("Android");
        public static DevicePlatform iOS { get; } = new DevicePlatform("iOS");

        public bool Equals(DevicePlatform other) => name == other.name;
        public override bool Equals(object obj) => obj is DevicePlatform other && Equals(other);
        public override int GetHashCode() => name?.GetHashCode() ?? 0;
        public override string ToString() => name ?? "";
        public static bool operator ==(DevicePlatform left, DevicePlatform right) => left.Equals(right);
        public static bool operator !=(DevicePlatform left, DevicePlatform right) => !left.Equals(right);
    }
}
