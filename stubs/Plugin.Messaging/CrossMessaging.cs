// Stands in for Xam.Plugins.Messaging (package Xam.Plugins.Messaging): calls and e-mails are recorded in DeviceStandIn.Opened and printed.
using System;
using Xamarin.Essentials;

namespace Plugin.Messaging
{
    public static class CrossMessaging
    {
        public static IMessaging Current { get; } = new MessagingImplementation();

        class MessagingImplementation : IMessaging, IPhoneCallTask, IEmailTask
        {
            public IPhoneCallTask PhoneDialer => this;
            public IEmailTask EmailMessenger => this;

            /// <summary>
            /// Always true here, whereas the real plugin reports whether the device can place calls
            /// or send e-mail.
            /// </summary>
            public bool CanMakePhoneCall => true;
            public bool CanSendEmail => true;

            public void MakePhoneCall(string number, string name = null) =>
                DeviceStandIn.Open("dial", "tel:" + number + (name == null ? "" : $" ({name})"));

            public void SendEmail(string to, string subject = null, string message = null) =>
                DeviceStandIn.Open("email", $"mailto:{to}?subject={Uri.EscapeDataString(subject ?? "")}&body={Uri.EscapeDataString(message ?? "")}");
        }
    }

    public interface IMessaging
    {
        IPhoneCallTask PhoneDialer { get; }
        IEmailTask EmailMessenger { get; }
    }

    public interface IPhoneCallTask
    {
        bool CanMakePhoneCall { get; }
        void MakePhoneCall(string number, string name = null);
    }

    public interface IEmailTask
    {
        bool CanSendEmail { get; }
        void SendEmail(string to, string subject = null, string message = null);
    }
}
