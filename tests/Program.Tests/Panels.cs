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
            Player.RunUntil(condition, 10, true);
        }
    }
}
