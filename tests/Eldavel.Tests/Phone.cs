/*
 * Gives each test its own device data folder and its own server on a free loopback port, and
 * points the app at that server through an environment variable. Construction first clears any
 * earlier initialization and resets the host, then launches the device, optionally signing in;
 * Dispose undoes the same things in turn. Because the host, the initialization flag and the
 * variable are process-wide, tests run one at a time.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Eldavel.Mobile.Shared.Droid;
using Microsoft.AspNetCore.Builder;
using StandIn;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Eldavel.Tests
{
    /// <summary>
    /// A fresh phone (device data folder) and a fresh server stand-in (copy of the sample store) on loopback;
    /// Do runs a device command as a user would and returns the screen.
    /// </summary>
    public sealed class Phone : IDisposable
    {
        /// <summary>
        /// A new Guid per Phone keeps each test's files apart.
        /// </summary>
        public string Folder { get; } = Path.Combine(Path.GetTempPath(), "eldavel-test-" + Guid.NewGuid().ToString("N"));
        public string StoreFile => Path.Combine(Folder, "store.json");
        public string Url { get; }
        readonly WebApplication _server;

        public Phone(bool signIn = true, string start = null)
        {
            Directory.CreateDirectory(Folder);
            // Port 0 lets the OS pick a free port. The listener is stopped so that the server can
            // bind to the same port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Url = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            _server = StubServer.Start(Url, StoreFile);
            // Set before launch so that the app talks to this test's server. The trailing slash is
            // part of the base URL.
            System.Environment.SetEnvironmentVariable("ELDAVEL_API_URL", Url + "/");
            if (Initialization.IsInitialized)
                System.Threading.Tasks.Task.Run(Initialization.ClearDownAsync).GetAwaiter().GetResult();
            Host.Reset();
            Assert.True(Device.Program.Launch(Path.Combine(Folder, "device"), start));
            if (signIn)
            {
                Do("type Username user@example.com");
                Do("type Password password1");
                Do("tap Login");
                Wait();
            }
        }

        public string Do(string command) => Device.Program.Do(command);

        public string Wait()
        {
            // Fails the test if the device is not idle within 60 seconds, then returns the screen
            // as it is then.
            Assert.True(Host.WaitIdle(TimeSpan.FromSeconds(60)));
            return Do("screen");
        }

        public string Store => File.ReadAllText(StoreFile);

        public void Dispose()
        {
            if (Initialization.IsInitialized)
                System.Threading.Tasks.Task.Run(Initialization.ClearDownAsync).GetAwaiter().GetResult();
            Host.Reset();
            System.Threading.Tasks.Task.Run(() => _server.StopAsync()).GetAwaiter().GetResult();
            ((IDisposable)_server).Dispose();
            // A folder still locked at this point is left behind rather than failing the test.
            try { Directory.Delete(Folder, true); } catch (IOException) { }
        }
    }
}
