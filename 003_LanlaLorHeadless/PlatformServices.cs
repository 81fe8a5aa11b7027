/*
 * Implements the app's localization, HTTP-handler, file-saving and file-lookup services for the
 * headless run, working over the headless phone, DeviceStandIn and the file system. Localize is
 * the only class that keeps state, namely its current culture. CustomNetService throws
 * NullReferenceException if HeadlessPhone.Current is null.
 */
using System;
using System.Globalization;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using LanlaLor.Helpers.DependencyService;
using LanlaLor.Services;
using LanlaLor.Services.Localization;
using Xamarin.Essentials;

namespace LanlaLor.Headless
{
    // This machine's implementations of the app's DependencyService interfaces.
    public class Localize : ILocalize
    {
        /// <summary>
        /// The environment variable is read once per instance; when it is unset, the phone uses
        /// ru-RU.
        /// </summary>
        CultureInfo current = new CultureInfo(Environment.GetEnvironmentVariable("LANLALOR_DEVICE_LANGUAGE") ?? "ru-RU");

        // The phone runs in its own language, as a device does (dates, weekdays, first day of the week).
        public Localize() => SetLocale(current);

        public CultureInfo GetCurrentCultureInfo() => current;

        /// <summary>
        /// Sets the default culture for threads that have not chosen their own, and sets the
        /// calling thread's culture directly.
        /// </summary>
        public void SetLocale(CultureInfo ci)
        {
            current = ci;
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.DefaultThreadCurrentUICulture = ci;
            Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture = ci;
        }
    }

    public class CustomNetService : ICustomNetService
    {
        public HttpClientHandler GetHttpClientHandler() => HeadlessPlatform.HeadlessPhone.Current.CreateHttpClientHandler();
    }

    public class SaveFile : ISaveFile
    {
        public async Task<bool> Save(MemoryStream fileStream, string contentType)
        {
            // A null stream gives false, and nothing is written.
            if (fileStream == null)
                return false;
            // contentType becomes the extension exactly as given, so "pdf" gives saved-<local time
            // to the millisecond>.pdf in the Saved directory.
            var path = Path.Combine(DeviceStandIn.Dir("Saved"), $"saved-{DateTime.Now:yyyyMMddHHmmssfff}.{contentType}");
            // ToArray copies the whole stream, whatever its Position.
            await File.WriteAllBytesAsync(path, fileStream.ToArray());
            DeviceStandIn.Open("saved", path);
            return true;
        }
    }

    public class PlatformService : IPlatformService
    {
        public Task<bool> FileExists(string url) => Task.FromResult(File.Exists(DeviceStandIn.DownloadPath(url)));

        public Task<string> FileGetPathByUrl(string url) => Task.FromResult(DeviceStandIn.DownloadPath(url));

        public Task<bool> OpenFileInExternalAppAsync(string fileDestinationPathName)
        {
            var exists = File.Exists(fileDestinationPathName);
            if (exists)
                DeviceStandIn.Open("file", fileDestinationPathName);
            return Task.FromResult(exists);
        }
    }
}
