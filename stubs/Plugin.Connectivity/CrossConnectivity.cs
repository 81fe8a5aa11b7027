// Stands in for Xam.Plugin.Connectivity (package Xam.Plugin.Connectivity): connected unless LANLALOR_OFFLINE=1 or a test sets IsConnected.
using System;
using Plugin.Connectivity.Abstractions;

namespace Plugin.Connectivity
{
    public static class CrossConnectivity
    {
        public static IConnectivity Current { get; } = new ConnectivityImplementation();

        class ConnectivityImplementation : IConnectivity
        {
            bool? connected;

            public bool IsConnected
            {
                get => connected ?? Environment.GetEnvironmentVariable("LANLALOR_OFFLINE") != "1";
                set => connected = value;
            }
        }
    }
}

namespace Plugin.Connectivity.Abstractions
{
    public interface IConnectivity
    {
        /// <summary>Settable here, so a test or the start program can take the device offline.</summary>
        bool IsConnected { get; set; }
    }
}
