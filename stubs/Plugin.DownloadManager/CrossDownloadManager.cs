// Stands in for Xam.Plugins.DownloadManager (package Xam.Plugins.DownloadManager): files really downloaded with HttpClient into the device's Downloads folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using Plugin.DownloadManager.Abstractions;
using Xamarin.Essentials;

namespace Plugin.DownloadManager
{
    public static class CrossDownloadManager
    {
        public static IDownloadManager Current { get; } = new DownloadManagerImplementation();

        class DownloadManagerImplementation : IDownloadManager
        {
            static readonly HttpClient http = new HttpClient();
            readonly List<IDownloadFile> queue = new List<IDownloadFile>();

            public IEnumerable<IDownloadFile> Queue
            {
                get { lock (queue) return queue.ToArray(); }
            }

            public IDownloadFile CreateDownloadFile(string url) => new DownloadFile(url);

            /// <summary>
            /// Unlike the real plugin, which hands files to the platform's download service, this
            /// stub starts a plain HttpClient download at once and ignores autoStartOnConnectivity.
            /// </summary>
            public void Start(IDownloadFile file, bool autoStartOnConnectivity = true)
            {
                lock (queue)
                    queue.Add(file);
                _ = Download((DownloadFile)file);
            }

            async Task Download(DownloadFile file)
            {
                try
                {
                    var path = DeviceStandIn.DownloadPath(file.Url);
                    using (var response = await http.GetAsync(file.Url, HttpCompletionOption.ResponseHeadersRead))
                    {
                        response.EnsureSuccessStatusCode();
                        using (var target = File.Create(path + ".part"))
                            await response.Content.CopyToAsync(target);
                    }
                    File.Move(path + ".part", path, true);
                    file.DestinationPathName = path;
                    Console.WriteLine($"[device] downloaded: {file.Url} -> {path}");
                }
                catch (Exception e)
                {
                    Console.WriteLine($"[device] download failed: {file.Url}: {e.Message}");
                }
                finally
                {
                    lock (queue)
                        queue.Remove(file);
                }
            }
        }

        class DownloadFile : IDownloadFile
        {
            public DownloadFile(string url) => Url = url;
            public string Url { get; }
            public string DestinationPathName { get; set; }
        }
    }
}

namespace Plugin.DownloadManager.Abstractions
{
    public interface IDownloadManager
    {
        /// <summary>Files still downloading; a file leaves it when done or failed.</summary>
        IEnumerable<IDownloadFile> Queue { get; }
        IDownloadFile CreateDownloadFile(string url);
        void Start(IDownloadFile file, bool autoStartOnConnectivity = true);
    }

    public interface IDownloadFile
    {
        string Url { get; }
        /// <summary>The local file, once downloaded (null until then, and after a failure).</summary>
        string DestinationPathName { get; }
    }
}
