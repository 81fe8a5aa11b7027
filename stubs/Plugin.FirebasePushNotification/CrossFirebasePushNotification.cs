// Stands in for Plugin.FirebasePushNotification (package Plugin.FirebasePushNotification): a device token kept in the device folder, and push events the start program or a test raises.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace Plugin.FirebasePushNotification
{
    public delegate void FirebasePushNotificationTokenEventHandler(object source, FirebasePushNotificationTokenEventArgs e);
    public delegate void FirebasePushNotificationResponseEventHandler(object source, FirebasePushNotificationResponseEventArgs e);

    public class FirebasePushNotificationTokenEventArgs : EventArgs
    {
        public FirebasePushNotificationTokenEventArgs(string token) => Token = token;
        public string Token { get; }
    }

    public class FirebasePushNotificationResponseEventArgs : EventArgs
    {
        public FirebasePushNotificationResponseEventArgs(IDictionary<string, object> data) => Data = data;
        public IDictionary<string, object> Data { get; }
    }


    public interface IFirebasePushNotification
    {
        string Token { get; }
        event FirebasePushNotificationTokenEventHandler OnTokenRefresh;
        event FirebasePushNotificationResponseEventHandler OnNotificationOpened;
        void RegisterForPushNotifications();
        Task<string> GetTokenAsync();
    }

    public static class CrossFirebasePushNotification
    {
        static readonly PushImplementation current = new PushImplementation();

        public static IFirebasePushNotification Current => current;

        /// <summary>The person tapped a notification with this payload (e.g. {"_id": 5}); kept until a handler subscribes if none has yet.</summary>
        public static void RaiseNotificationOpened(IDictionary<string, object> data) => current.Opened(data);

        class PushImplementation : IFirebasePushNotification
        {
            const string SharedName = "firebase";
            FirebasePushNotificationResponseEventHandler opened;
            IDictionary<string, object> pendingOpened;

            public string Token => Preferences.Get("Token", null, SharedName);

            public event FirebasePushNotificationTokenEventHandler OnTokenRefresh;

            public event FirebasePushNotificationResponseEventHandler OnNotificationOpened
            {
                add
                {
                    opened += value;
                    var pending = pendingOpened;
                    pendingOpened = null;
                    if (pending != null)
                        value(this, new FirebasePushNotificationResponseEventArgs(pending));
                }
                remove => opened -= value;
            }

            public void RegisterForPushNotifications()
            {
                if (Token == null)
                    NewToken();
            }

            public Task<string> GetTokenAsync() => Task.FromResult(Token ?? NewToken());

            public string NewToken()
            {
                // Real tokens come from Firebase's servers; this one is made locally from a random
                // GUID with an fcm- prefix.
                var token = "fcm-" + Guid.NewGuid().ToString("N");
                Preferences.Set("Token", token, SharedName);
                Console.WriteLine($"[push] token {token}");
                OnTokenRefresh?.Invoke(this, new FirebasePushNotificationTokenEventArgs(token));
                return token;
            }

            public void Opened(IDictionary<string, object> data)
            {
                Console.WriteLine($"[push] notification opened: {string.Join(", ", data.Select(p => p.Key + "=" + p.Value))}");
                if (opened == null)
                    pendingOpened = data;
                else
                    opened(this, new FirebasePushNotificationResponseEventArgs(data));
            }
        }
    }
}
