/*
 * Runs the program in a separate process and gives the tests an HttpClient bound to it. The
 * constructor blocks until the menu endpoint answers, and Dispose kills the whole process tree.
 */
using OneMore.Areas.Admin.Models;
using System;
using System.Diagnostics;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;

namespace OneMore.Tests
{
    /// <summary>
    ///  Starts the built OneMore program as its own process on a free loopback port:
    ///  GlistCAmenus reads Assembly.GetEntryAssembly(), which only the program itself is.
    /// </summary>
    public class OneMoreServer : IDisposable
    {
        private readonly Process process;

        public HttpClient Client { get; }

        public OneMoreServer()
        {
            // Port 0 lets the OS pick a free port; the listener stops at once so the program can
            // bind that port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            string url = "http://127.0.0.1:" + port;
            process = Process.Start(new ProcessStartInfo("dotnet", $"\"{typeof(GlistCAmenus).Assembly.Location}\" --urls {url}"));
            Client = new HttpClient { BaseAddress = new Uri(url) };

            // Polls every 200 ms. Failures are swallowed only within 30 seconds and while the
            // process is alive; after that the last exception propagates.
            for (var deadline = DateTime.UtcNow.AddSeconds(30); ; Thread.Sleep(200))
            {
                try
                {
                    Client.GetAsync("/Admin/Menus").Result.EnsureSuccessStatusCode();
                    return;
                }
                catch (Exception) when (DateTime.UtcNow < deadline && !process.HasExited)
                {
                }
            }
        }

        public void Dispose()
        {
            Client.Dispose();
            process.Kill(true);
            process.WaitForExit();
        }
    }
}
