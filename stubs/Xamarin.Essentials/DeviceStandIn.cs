// Stands in for the phone itself behind the Xamarin.Essentials stand-in: its folder, the files a person hands it, what it opened.
using System;
using System.Collections.Generic;
using System.IO;

namespace Xamarin.Essentials
{
    public static class DeviceStandIn
    {
        static string folder;

        /// <summary>The device's storage: LANLALOR_DEVICE_DIR, else a fixed folder under the temp folder (kept across restarts).</summary>
        public static string Folder
        {
            get => folder ??= Environment.GetEnvironmentVariable("LANLALOR_DEVICE_DIR") is { Length: > 0 } dir
                ? dir : Path.Combine(Path.GetTempPath(), "LanlaLor.Device");
            set => folder = value;
        }

        /// <summary>Files a person or a test hands the device; pickers, the gallery and the scanner take them in order (none = cancelled).</summary>
        public static Queue<string> PickedFiles { get; } = new Queue<string>();

        /// <summary>Everything opened, shared, dialled or mailed, as "kind: what" (browser, launcher, email, share, dial, gallery).</summary>
        public static List<string> Opened { get; } = new List<string>();

        /// <summary>A sub-folder of <see cref="Folder"/>, created if missing.</summary>
        public static string Dir(string name)
        {
            var path = Path.Combine(Folder, name);
            Directory.CreateDirectory(path);
            return path;
        }

        /// <summary>The next handed file, or null when there is none (the person cancelled).</summary>
        public static string TakePickedFile(string by)
        {
            string file;
            lock (PickedFiles)
                file = PickedFiles.Count > 0 ? PickedFiles.Dequeue() : null;
            Console.WriteLine(file == null ? $"[device] {by}: no file handed to the device, cancelled" : $"[device] {by}: {file}");
            return file;
        }

        /// <summary>Records and prints what the device opened.</summary>
        public static void Open(string kind, string what)
        {
            lock (Opened)
                Opened.Add($"{kind}: {what}");
            Console.WriteLine($"[device] {kind}: {(what?.Length > 300 ? what.Substring(0, 300) + $"... ({what.Length} chars)" : what)}");
        }

        /// <summary>Where a download of this URL lands: Downloads/ plus the URL's last path segment.</summary>
        public static string DownloadPath(string url)
        {
            var name = Uri.TryCreate(url, UriKind.Absolute, out var uri) ? Uri.UnescapeDataString(Path.GetFileName(uri.AbsolutePath)) : null;
            foreach (var c in Path.GetInvalidFileNameChars())
                name = name?.Replace(c, '_');
            return Path.Combine(Dir("Downloads"), string.IsNullOrEmpty(name) ? "download" : name);
        }
    }
}
