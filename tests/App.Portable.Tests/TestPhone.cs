using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Phone;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace App.Portable.Tests
{
    /// <summary>
    /// Runs App on the phone stand-in's platform and main thread, as its host does.
    /// </summary>
    public static class TestPhone
    {
        static string apiRoot;

        /// <summary>
        /// Starts App against the server stand-in, which runs in-process on a free loopback port.
        /// </summary>
        public static void start(string preferences = null)
        {
            if (apiRoot == null)
            {
                apiRoot = freeUrl();
                ApiServer.Server.start(apiRoot);
            }
            Environment.SetEnvironmentVariable("APP_API_ROOT", apiRoot);
            Environment.SetEnvironmentVariable("APP_LOCATION", "-33.87,151.1");
            Environment.SetEnvironmentVariable("APP_PREFERENCES", preferences ?? Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json"));
            Host.screen = "";
            // The list/map choice starts as in a new process.
            Views.JobListPage.isListPage = true;
            Host.start(_ => { });
        }

        /// <summary>
        /// Sends each command, then waits until the drawn screen holds text and returns it.
        /// </summary>
        public static string waitFor(string text, params string[] commands)
        {
            foreach (string command in commands)
            {
                Host.command(command);
            }
            Stopwatch clock = Stopwatch.StartNew();
            while (!look().Contains(text))
            {
                Assert.True(clock.Elapsed.TotalSeconds < 20, "no \"" + text + "\" on:\n" + Host.screen);
                Thread.Sleep(20);
            }
            return Host.screen;
        }

        /// <summary>
        /// The screen once all that was sent before has run.
        /// </summary>
        static string look()
        {
            ManualResetEventSlim drawn = new ManualResetEventSlim();
            Host.mainThread.post(() =>
            {
                Host.draw();
                drawn.Set();
            });
            drawn.Wait();
            return Host.screen;
        }

        /// <summary>
        /// A loopback URL on a port that nothing listens on.
        /// </summary>
        public static string freeUrl()
        {
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            string url = "http://127.0.0.1:" + ((IPEndPoint)free.LocalEndpoint).Port + "/";
            free.Stop();
            return url;
        }

        public static string login(string user, string password, string landing)
        {
            return waitFor(landing, "set txtUser " + user, "set txtPassword " + password, "tap Login");
        }

        public static string search(string state, string date, string postcode = "", string suburb = "", string landing = "== Active Jobs ==")
        {
            return waitFor(landing, "set cbxState " + state, "set dateStart " + date, "set txtPostcode " + postcode, "set txtSuburb " + suburb, "tap Search");
        }
    }
}
