using System;
using System.IO;
using System.Net.Http;
using System.Linq;
using HeadlessPlatform;
using LanlaLor.Helpers;
using LanlaLor.ViewModels;
using Xamarin.Essentials;

namespace LanlaLor.Tests
{
    // One run of the app from 003_LanlaLorHeadless's start code, on a fresh device, against ErpServer back at its seed.
    // The server is started once per test process: Consts.ApiUrl is read once from LANLALOR_API_URL.
    public sealed class AppSession : IDisposable
    {
        static ErpServerProcess server;
        public static readonly HttpClient Http = new HttpClient();
        public HeadlessPhone Phone { get; }
        public string ServerUrl => server.Url;

        public AppSession(Action beforeStart = null)
        {
            if (server == null)
            {
                server = new ErpServerProcess();
                Environment.SetEnvironmentVariable("LANLALOR_API_URL", server.Url);
            }
            else
                Http.PostAsync(server.Url + "/test/reset", null).Result.EnsureSuccessStatusCode();
            DeviceStandIn.Folder = Directory.CreateTempSubdirectory("lanlalor-device-").FullName;
            DeviceStandIn.PickedFiles.Clear();
            var phone = HeadlessPhone.Current;
            if (phone != null)
            {
                // What an earlier test left open on the shared phone is dismissed.
                phone.AutoAnswer = null;
                while (phone.Dialogs.Count > 0) phone.Back();
                phone.Run(DisposeOldViewModels);
            }
            beforeStart?.Invoke();
            Phone = Headless.Program.Start();
        }

        public string Screen => Phone.Screen();

        // The earlier App's pages are never taken off a screen here, so BasePage never disposes
        // their view models: they are unsubscribed as their Dispose would.
        static void DisposeOldViewModels()
        {
            foreach (var type in typeof(BaseViewModel).Assembly.GetTypes().Where(t => t.IsSubclassOf(typeof(BaseViewModel))))
                EventBus.Unsubscribe(type);
        }

        /// <summary>Starts the app again on the same device (its stored settings kept), as after closing it.</summary>
        public void Restart()
        {
            Phone.Run(DisposeOldViewModels);
            Headless.Program.Start();
        }

        public string WaitFor(string text, int seconds = 20) => Phone.WaitFor(s => s.Contains(text), TimeSpan.FromSeconds(seconds));

        public string Tap(string text) { Phone.Tap(Phone.Find(text)); Phone.WaitIdle(); return Phone.Screen(); }

        public void Type(string field, string text) => Phone.Type(Phone.Find(field), text);

        /// <summary>Signs in from the Authorization screen as a person would; returns the screen that follows.</summary>
        public string SignIn(string phone = Seed.Phone, string password = Seed.Password)
        {
            WaitFor("Войти");
            Type("Номер телефона", phone);
            Type("Пароль", password);
            return Tap("Войти");
        }

        /// <summary>Signs in, waits for the child's card and taps the menu's item.</summary>
        public void OpenFromMenu(string item)
        {
            SignIn();
            WaitFor("Ближайшее занятие");
            Phone.Menu();
            WaitFor(item);
            Tap(item);
        }

        public string Get(string path) => Http.GetStringAsync(server.Url + path).Result;

        public void Post(string path) => Http.PostAsync(server.Url + path, null).Result.EnsureSuccessStatusCode();

        public void Dispose() => DeviceStandIn.Opened.Clear();
    }
}
