/*
 * Reserves a free loopback port by binding a listener to port 0 and releasing it, starts the
 * ErpServer build with dotnet on that port, and returns only once a TCP connection succeeds.
 * Dispose kills the server's whole process tree.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace LanlaLor.Tests
{
    // Starts stubs/ErpServer on a free loopback port for one test and stops it afterwards.
    public sealed class ErpServerProcess : IDisposable
    {
        readonly Process process;
        public string Url { get; }

        public ErpServerProcess()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            Url = $"http://127.0.0.1:{port}";
            // The DLL path is found by swapping "tests/LanlaLor.Tests" in this build's folder for
            // "stubs/ErpServer", so both projects must be built under the same root.
            var dll = Path.Combine(AppContext.BaseDirectory.Replace("tests/LanlaLor.Tests", "stubs/ErpServer"), "ErpServer.dll");
            process = Process.Start(new ProcessStartInfo("dotnet", $"\"{dll}\" --urls {Url}")
            {
                WorkingDirectory = Path.GetDirectoryName(dll),
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            });
            // The redirected output is read and discarded, so the server never stalls on a full
            // pipe.
            process.OutputDataReceived += (s, e) => { };
            process.ErrorDataReceived += (s, e) => { };
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();
            // Up to 200 tries, 100 ms apart (about 20 seconds), before giving up.
            for (var i = 0; i < 200; i++)
            {
                try { using (new TcpClient("127.0.0.1", port)) return; }
                catch (SocketException) { Thread.Sleep(100); }
            }
            throw new TimeoutException("ErpServer did not start: " + dll);
        }

        public void Dispose()
        {
            // An InvalidOperationException from Kill is ignored so that Dispose still releases the
            // Process object.
            try { process.Kill(true); } catch (InvalidOperationException) { }
            process.Dispose();
        }
    }
}
