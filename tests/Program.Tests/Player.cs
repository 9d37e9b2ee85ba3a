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
        private static bool initialized;

        /// <summary>What Startup.Start does before anything else: the game world and its camera (once per test run).</summary>
        public static void Initialize()
        {
            if (!initialized)
            {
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
                Assert.True(watch.Elapsed.TotalSeconds < seconds, "timed out");
                EngineLoop.Frame(1f / 60);
                if (realTime)
                {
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

        public static int FreePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }
}
