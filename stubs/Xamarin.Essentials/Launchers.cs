// Stands in for Xamarin.Essentials Browser, Launcher, Email and Share: what the phone would open is recorded in DeviceStandIn.Opened and printed.
using System;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Browser
    {
        public static Task OpenAsync(string uri)
        {
            DeviceStandIn.Open("browser", uri);
            return Task.CompletedTask;
        }

        public static Task OpenAsync(Uri uri) => OpenAsync(uri?.OriginalString);
    }

    public static class Launcher
    {
        public static Task OpenAsync(string uri)
        {
            DeviceStandIn.Open("launcher", uri);
            return Task.CompletedTask;
        }

        public static Task OpenAsync(OpenFileRequest request)
        {
            DeviceStandIn.Open("launcher", request.File.FullPath);
            return Task.CompletedTask;
        }
    }

    public class OpenFileRequest
    {
        public ReadOnlyFile File { get; set; }
    }

    public static class Email
    {
        public static Task ComposeAsync(string subject, string body, params string[] to)
        {
            DeviceStandIn.Open("email", $"mailto:{string.Join(",", to ?? new string[0])}?subject={Uri.EscapeDataString(subject ?? "")}&body={Uri.EscapeDataString(body ?? "")}");
            return Task.CompletedTask;
        }
    }

    /// <summary>
    /// Nothing in these stubs throws this. Xamarin.Essentials Email.ComposeAsync throws it when the
    /// device cannot compose mail.
    /// </summary>
    public class FeatureNotSupportedException : NotSupportedException
    {
        public FeatureNotSupportedException(string message) : base(message) { }
    }

    public static class Share
    {
        public static Task RequestAsync(ShareFileRequest request)
        {
            DeviceStandIn.Open("share", request.File?.FullPath + (string.IsNullOrEmpty(request.Title) ? "" : $" ({request.Title})"));
            return Task.CompletedTask;
        }
    }

    public class ShareFileRequest
    {
        public string Title { get; set; }
        public ShareFile File { get; set; }
    }
}
