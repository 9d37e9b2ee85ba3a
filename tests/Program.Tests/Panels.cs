using System;
using SHOOTER;
using UnityEngine;

namespace Program.Tests
{
    /// <summary>A SHOOTER player's hands in the tests: logging in through StartPanel, finding, clicking and reading a panel's objects.</summary>
    public static class Panels
    {
        /// <summary>Enters SHOOTER's login and logs in with the name against the game server on the port, up to the hall.</summary>
        public static void LogIn(int port, string name)
        {
            _ = AppFacade.Instance;
            Config.Init();
            GUIRoot.Init();
            State.ChangeState(GameState.ss_login);
            self.host = Servers.GameServer.Host;
            self.port = port;
            Find("StartPanel", "username").GetComponent<UIInput>().Type(name);
            Click("StartPanel", "login_btn");
            Until(() => GUIRoot.HasGUI("HallPanel") && !GUIRoot.HasGUI("LoadPanel"));
        }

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
