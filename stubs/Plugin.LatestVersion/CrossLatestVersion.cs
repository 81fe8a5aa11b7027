// Stands in for Xam.Plugin.LatestVersion (package Xam.Plugin.LatestVersion): the store's version is LANLALOR_STORE_VERSION; unset, the installed version is the latest.
using System;
using System.Threading.Tasks;
using Plugin.LatestVersion.Abstractions;
using Xamarin.Essentials;

namespace Plugin.LatestVersion
{
    public static class CrossLatestVersion
    {
        public static ILatestVersion Current { get; } = new LatestVersionImplementation();

        class LatestVersionImplementation : ILatestVersion
        {
            /// <summary>
            /// Never looks the app up in a store, unlike the plugin.
            /// </summary>
            public Task<string> GetLatestVersionNumber() =>
                Task.FromResult(Environment.GetEnvironmentVariable("LANLALOR_STORE_VERSION") is { Length: > 0 } store ? store : VersionTracking.CurrentVersion);

            public async Task<bool> IsUsingLatestVersion()
            {
                var latest = await GetLatestVersionNumber();
                return Version.TryParse(latest, out var store) && Version.TryParse(VersionTracking.CurrentVersion, out var installed)
                    ? store <= installed
                    : latest == VersionTracking.CurrentVersion;
            }
        }
    }
}

namespace Plugin.LatestVersion.Abstractions
{
    public interface ILatestVersion
    {
        Task<string> GetLatestVersionNumber();
        Task<bool> IsUsingLatestVersion();
    }
}
