// The host's input: one command a line (wait SECONDS, quit).
using System;
using System.Globalization;
using UnityEngine;

namespace Host
{
    public static class Commands
    {
        public static void Run(string line)
        {
            string[] parts = line.Trim().Split(' ', 2);
            switch (parts[0])
            {
                case "":
                    break;
                case "wait":
                    float seconds = float.Parse(parts[1], CultureInfo.InvariantCulture);
                    EngineLoop.Run(null, seconds);
                    break;
                case "quit":
                    Application.Quit();
                    break;
                default:
                    Console.WriteLine($"unknown command: {line}");
                    break;
            }
        }
    }
}
