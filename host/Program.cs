// The host: does the Unity player's part. It opens the first scene (a GameObject with Startup, an EventSystem object)
// and runs the player loop until Application.Quit, reading commands from stdin or from --script FILE.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Host
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            OpenFirstScene();
            var commands = new BlockingCollection<string>();
            int script = Array.IndexOf(args, "--script");
            TextReader input = script >= 0 ? new StringReader(File.ReadAllText(args[script + 1])) : Console.In;
            new Thread(() => Read(input, commands)) { IsBackground = true }.Start();
            while (!EngineLoop.quitRequested)
            {
                if (commands.TryTake(out string line))
                {
                    Commands.Run(line);
                }
                else
                {
                    EngineLoop.Run(() => commands.Count > 0, 0.1f);
                }
            }
        }

        /// <summary>The first scene: a GameObject carrying Startup, and the EventSystem object.</summary>
        public static void OpenFirstScene()
        {
            new GameObject("EventSystem").AddComponent<EventSystem>();
            new GameObject("Startup").AddComponent<ElsaFen.Game.Startup>();
        }

        private static void Read(TextReader input, BlockingCollection<string> commands)
        {
            string line;
            while ((line = input.ReadLine()) != null)
            {
                commands.Add(line);
            }
        }
    }
}
