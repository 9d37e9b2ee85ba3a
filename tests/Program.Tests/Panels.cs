using System;
using SHOOTER;
using UnityEngine;

namespace Program.Tests
{
    /// <summary>A SHOOTER player's hands in the tests: finding, clicking and reading a panel's objects.</summary>
    public static class Panels
    {
        public static Transform Find(string panel, string path)
        {
            // The path goes through Unity's Transform.Find, so it names direct children step by
            // step from the panel's root, not an object at any depth. A missing object gives null,
            // so Click and Text then throw.
            return GUIRoot.guis[panel].transform.Find(path);
        }

        public static void Click(string panel, string path)
        {
            UIEventListener.Get(Find(panel, path).gameObject).Click();
        }

        public static string Text(string panel, string path)
        {
            return Find(panel, path).GetComponent<UILabel>().text;
        }

        /// <summary>Runs frames in step with the clock (the server answers meanwhile) until the condition holds.</summary>
        public static void Until(Func<bool> condition)
        {
            // This always runs in real time with a 10 s limit, so timers that wait on server
            // replies get their time.
            Player.RunUntil(condition, 10, true);
        }
    }

    /// <summary>A SHOOTER test against the game server stand-in in-process on a free port: the shooter bundle loaded; afterwards
    /// the connection closed, the panels closed and the server stopped.</summary>
    public abstract class ShooterServerTest : IDisposable
    {
        private readonly ShooterHallTests hall = new ShooterHallTests();
        /// <summary>
        /// Port 0 lets the game server take a free port.
        /// </summary>
        protected readonly Servers.GameServer server = Servers.Program.StartGame(0);

        public void Dispose()
        {
            // Close the connection first, then run two frames so the loop handles it before the
            // panels close and the server stops.
            GameTcp.Disconnect();
            Player.Frames(2);
            hall.Dispose();
            server.Dispose();
        }
    }
}
