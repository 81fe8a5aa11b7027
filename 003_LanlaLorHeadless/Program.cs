/*
 * Main raises a push-opened event when LANLALOR_PUSH_OPENED is set, starts the phone through Start
 * and prints its screen. It then passes each console line to the phone until input ends or a line
 * reads quit. Start may run more than once: it reuses a running phone and registers the four
 * services each time, but hooks the overlay, web headers and dialog printer only once.
 */
using System;
using System.IO;
using System.Linq;
using HeadlessPlatform;
using LanlaLor.Helpers.DependencyService;
using LanlaLor.Services;
using LanlaLor.Services.Localization;
using LanlaLor.UI.Controls;
using Plugin.FirebasePushNotification;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace LanlaLor.Headless
{
    // The app's head for this machine: the app runs on the headless phone and a person uses it from the terminal.
    public static class Program
    {
        /// <summary>
        /// Set by the first Start that hooks the phone, so later calls neither add the overlay
        /// again nor replace the hooks.
        /// </summary>
        static bool overlays;

        public static HeadlessPhone Start()
        {
            var phone = HeadlessPhone.Current ?? HeadlessPhone.Start(DeviceStandIn.Dir("Forms"));
            DependencyService.Register<ILocalize, Localize>();
            DependencyService.Register<ICustomNetService, CustomNetService>();
            DependencyService.Register<ISaveFile, SaveFile>();
            DependencyService.Register<IPlatformService, PlatformService>();
            if (HeadlessPhone.Current == phone && !overlays)
            {
                overlays = true;
                // The overlay shows nothing while DialogService.Loading is null; otherwise it
                // shows "loading: " followed by that text.
                phone.AddOverlay(() => DialogService.Loading == null ? null : "loading: " + DialogService.Loading);
                // The IXRITORWebView renderer's part: its page is loaded with the auth token.
                phone.WebRequestHeaders = web => web is IXRITORWebView x && x.CustomHeaderValue != null
                    ? new[] { new System.Collections.Generic.KeyValuePair<string, string>("Authorization", "Bearer " + x.CustomHeaderValue) } : null;
                // Every dialog line goes to the console, and lines starting with "toast" also show
                // on the phone for five seconds.
                DialogService.Print = line => { Console.WriteLine(line); if (line.StartsWith("toast")) phone.Notice(line, TimeSpan.FromSeconds(5)); };
            }
            // The services are registered before Load is given the App factory.
            phone.Load(() => new App());
            return phone;
        }

        public static void Main()
        {
            // LANLALOR_PUSH_OPENED=_id=401: the person tapped a push notification with this payload to start the app.
            if (Environment.GetEnvironmentVariable("LANLALOR_PUSH_OPENED") is { Length: > 0 } push)
                CrossFirebasePushNotification.RaiseNotificationOpened(push.Split(',').Select(p => p.Split('=', 2)).ToDictionary(p => p[0].Trim(), p => (object)p[1].Trim()));
            var phone = Start();
            phone.QuitRequested += (s, e) => Environment.Exit(0);
            Console.WriteLine(phone.Execute("screen"));
            Console.WriteLine("commands: screen | type N text | tap N | pick N I | answer X | back | menu | file PATH | quit");
            string line;
            while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
                // A line such as "file ./a.pdf" queues the full path of a.pdf in
                // DeviceStandIn.PickedFiles, then prints the screen instead of sending the line
                // on.
                if (line.StartsWith("file "))
                {
                    DeviceStandIn.PickedFiles.Enqueue(Path.GetFullPath(line.Substring(5).Trim()));
                    line = "screen";
                }
                Console.WriteLine(phone.Execute(line));
            }
        }
    }
}
