/*
 * Runs python3 as a child process for the length of a test. The process is either sf6_sensor.py,
 * which serves a sensor on a pseudo-terminal link under the temp folder, or python's http.server
 * serving a folder on a free loopback port. Each factory starts the process, and WaitFor then
 * polls until the link exists or the port accepts a connection. It fails the test if the process
 * exits first or never gets ready. Dispose kills a process that is still running and deletes the
 * link.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Xunit;

namespace MiteBex.Tests
{
    /// <summary>
    /// A stand-in from stubs/, run as a child process for the length of a test.
    /// </summary>
    sealed class StandIn : IDisposable
    {
        public static readonly string StubsFolder = FindStubsFolder();

        readonly Process process;
        /// <summary>
        /// Path of the pseudo-terminal link, or null for the http server, which has none.
        /// </summary>
        readonly string link;

        StandIn(string link, params string[] arguments)
        {
            this.link = link;
            // Its own folder, not the current one: the download test changes that for a while.
            var info = new ProcessStartInfo("python3") { UseShellExecute = false, WorkingDirectory = StubsFolder };
            foreach (var argument in arguments)
            {
                // ArgumentList hands each argument over as its own item, so paths with spaces need
                // no quoting.
                info.ArgumentList.Add(argument);
            }
            process = Process.Start(info);
        }

        /// <summary>
        /// The SF6 sensor stand-in on a new pseudo-terminal, once its link is there.
        /// </summary>
        public static StandIn Sensor(int address, double temperature, double pressure, double density)
        {
            // A new GUID in the name keeps tests that run at the same time from sharing one link.
            string link = Path.Combine(Path.GetTempPath(), "ttyMiteBex" + Guid.NewGuid().ToString("N"));
            var sensor = new StandIn(link, Path.Combine(StubsFolder, "sf6_sensor.py"), link, address.ToString(),
                temperature.ToString(), pressure.ToString(), density.ToString());
            // The script creates the link itself, so the test waits until it exists before ComPort
            // opens it.
            sensor.WaitFor(() => File.Exists(link));
            return sensor;
        }

        /// <summary>
        /// The update server stand-in: python's http.server on a free local port, serving folder.
        /// </summary>
        public static StandIn UpdateServer(string folder, out int port)
        {
            port = FreePort();
            var server = new StandIn(null, "-m", "http.server", port.ToString(), "--bind", "127.0.0.1", "--directory", folder);
            // Copied into a local because a lambda cannot capture an out parameter.
            int serverPort = port;
            server.WaitFor(() => Answers(serverPort));
            return server;
        }

        public static int FreePort()
        {
            // Port 0 lets the system pick an unused port. The listener stops at once, so the
            // server can bind that port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        static bool Answers(int port)
        {
            try
            {
                using var client = new TcpClient("127.0.0.1", port);
                return true;
            }
            catch (SocketException)
            {
                return false;
            }
        }

        public string Port => link;

        void WaitFor(Func<bool> ready)
        {
            // Up to 100 polls, 50 ms apart (about five seconds). A process that has exited fails
            // at once with its own message.
            for (int i = 0; i < 100 && !ready(); i++)
            {
                Assert.False(process.HasExited, "the stand-in stopped");
                Thread.Sleep(50);
            }
            // Checked once more after the loop, so running out of polls fails with a clear
            // message.
            Assert.True(ready(), "the stand-in did not start");
        }

        public void Dispose()
        {
            // A process that already exited is not killed again. WaitForExit after Kill lets it
            // finish exiting before the link is removed.
            if (!process.HasExited)
            {
                process.Kill();
                process.WaitForExit();
            }
            if (link != null)
            {
                File.Delete(link);
            }
        }

        static string FindStubsFolder()
        {
            var folder = new DirectoryInfo(AppContext.BaseDirectory);
            // If no ancestor holds stubs, Parent becomes null at the root and the next FullName
            // throws NullReferenceException.
            while (!Directory.Exists(Path.Combine(folder.FullName, "stubs")))
            {
                folder = folder.Parent;
            }
            return Path.Combine(folder.FullName, "stubs");
        }
    }
}
