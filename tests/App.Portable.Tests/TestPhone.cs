using System;
using System.Diagnostics;
using System.IO;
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
        public static void start(string preferences = null)
        {
            Environment.SetEnvironmentVariable("APP_PREFERENCES", preferences ?? Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json"));
            Host.screen = "";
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
            while (!Host.screen.Contains(text))
            {
                Assert.True(clock.Elapsed.TotalSeconds < 20, "no \"" + text + "\" on:\n" + Host.screen);
                Thread.Sleep(20);
            }
            return Host.screen;
        }
    }
}
