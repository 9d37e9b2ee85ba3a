using System;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Program.Tests
{
    /// <summary>Drives the Unity stand-in's player loop for the tests.</summary>
    public static class Player
    {
        /// <summary>
        /// This flag is static and unsynchronized. The assembly attribute above stops tests from
        /// running in parallel, so only one test uses it at a time.
        /// </summary>
        private static bool initialized;

        /// <summary>What Startup.Start does before anything else: the game world and its camera (once per test run).</summary>
        public static void Initialize()
        {
            if (!initialized)
            {
                // The flag is set before the call, so a throwing Initialized is not tried again in
                // the same run.
                initialized = true;
                ElsaFen.Client.Game.Initialized();
            }
        }

        /// <summary>Runs frames of 1/60 s (simulated time) until the condition holds, or fails after `seconds` of real time;
        /// with `realTime` the frames keep pace with the clock (for timers that race a network).</summary>
        public static void RunUntil(Func<bool> condition, double seconds = 10, bool realTime = false)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition())
            {
                // The limit is wall-clock time, not simulated time. The condition is checked
                // first, so one that already holds runs no frame.
                Assert.True(watch.Elapsed.TotalSeconds < seconds, "timed out");
                // Every frame advances 1/60 s of simulated time, however fast the loop runs.
                // Without realTime, 10 s can cover far more than 600 frames.
                EngineLoop.Frame(1f / 60);
                if (realTime)
                {
                    // 16 ms is about one 60 Hz frame (16.7 ms), so simulated time keeps roughly to
                    // the clock.
                    System.Threading.Thread.Sleep(16);
                }
            }
        }

        public static void Frames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                EngineLoop.Frame(1f / 60);
            }
        }

        /// <summary>The web api and the asset server in-process on a free port; `settings` gives their addresses.</summary>
        public static Servers.HttpServer StartServers(out Servers.Settings settings)
        {
            int port = FreePort();
            string root = Servers.Program.RepoRoot();
            settings = Servers.Settings.Read(root);
            // The web api and the assets share the one port and differ only by path.
            settings.WebApi = $"http://127.0.0.1:{port}/api/";
            settings.AssetsUrl = $"http://127.0.0.1:{port}/assets";
            return Servers.Program.StartHttp(root, settings, System.IO.Path.GetTempFileName());
        }

        public static int FreePort()
        {
            // Port 0 makes the system pick a free port. Stopping the listener releases it for the
            // server to bind.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }
}
