using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ElsaFen;
using ElsaFen.Interface;
using SHOOTER;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;
using Xunit.Sdk;

[assembly: TestCollectionOrderer("Program.Tests.FirstStartFirst", "Program.Tests")]

namespace Program.Tests
{
    /// <summary>
    /// ElsaFen's file store takes its bucket once a process, so StartChainTests' first start must be the first use of the store:
    /// its collection runs first, the others in the default order.
    /// </summary>
    public class FirstStartFirst : ITestCollectionOrderer
    {
        private readonly DefaultTestCollectionOrderer order = new DefaultTestCollectionOrderer();

        public IEnumerable<ITestCollection> OrderTestCollections(IEnumerable<ITestCollection> testCollections)
        {
            // OrderBy is stable, so the collections other than StartChainTests keep the default
            // order among themselves. The match is on the name ending in ".StartChainTests".
            return order.OrderTestCollections(testCollections).OrderBy(c => c.DisplayName.EndsWith("." + nameof(StartChainTests)) ? 0 : 1);
        }
    }

    /// <summary>
    /// SHOOTER's config and panels from the shooter bundle (served by the stand-in asset server, in-process on a free port),
    /// and the way from login to the hall as the program goes it: GUIRoot, State, LoginPanel's SMSG_LOGIN_PLAYER handler.
    /// </summary>
    public class ShooterHallTests : IDisposable
    {
        /// <summary>
        /// xUnit builds this class anew for each test, so each test starts from a loaded bundle and
        /// ends in Dispose.
        /// </summary>
        public ShooterHallTests()
        {
            LoadShooterBundle();
        }

        /// <summary>SHOOTER's bundle as Startup leaves it before it enters SHOOTER (the other SHOOTER test classes start here too).</summary>
        public static void LoadShooterBundle()
        {
            Player.Initialize();
            // t_role.json is found only once the bundle is loaded, so finding it marks an earlier
            // load.
            if (Client.Resource.LoadAsset<TextAsset>("t_role.json") != null)
            {
                return; // loaded already by an earlier test of this run (StartChainTests' first start, or the first test here)
            }
            // the first start of this run (when this class runs alone)
            int port = Player.FreePort();
            Servers.Settings settings = Servers.Settings.Read(Servers.Program.RepoRoot());
            settings.WebApi = $"http://127.0.0.1:{port}/api/";
            settings.AssetsUrl = $"http://127.0.0.1:{port}/assets";
            using Servers.HttpServer servers = Servers.Program.StartHttp(Servers.Program.RepoRoot(), settings, Path.GetTempFileName());
            // Only the assets address that is on is redirected. With none on, Find gives null and
            // this line throws.
            AppConfig.instance.hotfixOptions.AssetsUrl.Find(x => x.isOn).address = settings.AssetsUrl;
            // "N" gives the guid's 32 hex digits without hyphens, so each first start names a
            // bucket of its own.
            AppConfig.instance.gameOptions.bucket_name = "test-" + Guid.NewGuid().ToString("N");

            // what Startup does before it enters SHOOTER: the update of the main module, then the preload of its bundles
            var check = Client.Resource.CheckUpdateAssetList("main");
            Player.RunUntil(() => check.state == RunState.Completed);
            Assert.True(check.EnsureExecutedSuccessful());
            // Assets are updated only when the check finds some to update, and the update gets a
            // longer wait than the other steps.
            if (check.EnsureNeedUpdateAssets())
            {
                var update = Client.Resource.UpdateModuleAssetList(check.result);
                Player.RunUntil(() => update.state == RunState.Completed, 30);
            }
            var preload = Client.Resource.PreLoadBundle("main");
            Player.RunUntil(() => preload.state == RunState.Completed);
        }

        public void Dispose()
        {
            LeaveShooter();
        }

        /// <summary>Closes every panel and forgets the player, as a new start would find SHOOTER.</summary>
        public static void LeaveShooter()
        {
            HallScene.Instance.RemoveRole();
            // The keys are copied, since hiding a panel may change guis while it is being walked.
            foreach (string name in GUIRoot.guis.Keys.ToList())
            {
                GUIRoot.HideGUI(name);
            }
            UnityEngine.Object.Destroy(GUIRoot.Root.gameObject);
            UnityEngine.Object.Destroy(AppFacade.Instance.gameObject);
            State.cur_state = GameState.ss_none;
            self.ClearData();
            // The handlers are cleared so that the next entry starts with none registered.
            Message.handles.Clear();
            Message.net_handles.Clear();
            // Unity destroys objects at the end of a frame, so one frame runs before the next
            // test.
            Player.Frames(1);
        }

        private static string Text(string panel, string path)
        {
            return GUIRoot.guis[panel].transform.Find(path).GetComponent<UILabel>().text;
        }

        [Fact]
        public void ConfigComesFromTheBundleAndAMissingKeyOrRowIsNoError()
        {
            Config.Init();
            Assert.Equal("Welcome back!", Config.get_t_script_str("LoginPanel_011"));
            // A missing key comes back as the key itself.
            Assert.Equal("NoSuchKey_001", Config.get_t_script_str("NoSuchKey_001"));
            Assert.Equal("role_1001", Config.get_t_role(1001).res);
            // A missing row gives null, not an exception.
            Assert.Null(Config.get_t_role(9999));
            Assert.Equal(1001, Config.get_t_avatar(1001).role_id);
            Assert.NotNull(Config.get_t_chest(201));
            Assert.Empty(Config.t_achieve_types[130]);
        }

        /// <summary>SHOOTER's entry, then what a player does: the name typed in StartPanel, login, the hall.</summary>
        public static void LogIn(Servers.GameServer server, string name, string password = null)
        {
            GameMain.Entry(null);
            // The host and port are set after Entry and before the click, so the login goes to
            // this test's server.
            self.host = Servers.GameServer.Host;
            self.port = server.Port;

            GUIRoot.guis["StartPanel"].transform.Find("username").GetComponent<UIInput>().Type(name);
            if (password != null)
            {
                GUIRoot.guis["StartPanel"].transform.Find("password").GetComponent<UIInput>().Type(password);
            }
            UIEventListener.Get(GUIRoot.guis["StartPanel"].transform.Find("login_btn").gameObject).Click();

            // The wait ends only when the hall is up and LoadPanel is gone.
            Player.RunUntil(() => GUIRoot.HasGUI("HallPanel") && !GUIRoot.HasGUI("LoadPanel"), 10, true);
        }

        [Fact]
        public void ANameTypedInStartPanelLogsInAgainstTheGameServerAndTheHallShowsThePlayer()
        {
            using Servers.GameServer server = Servers.Program.StartGame(0);
            LogIn(server, "alice", "secret");
            Assert.Equal(GameState.ss_hall, State.cur_state);
            Assert.Equal("alice", PlayerPrefs.GetString("username")); // the name is kept for the next start, the password is not
            Assert.False(PlayerPrefs.HasKey("password"));
            Assert.False(GUIRoot.HasGUI("StartPanel"));
            Assert.Equal("alice", Text("TopPanel", "Anchor_top_left/account_info/user_name"));
            Assert.Equal("1", Text("TopPanel", "Anchor_top_left/account_info/lv/Label"));
            Assert.Equal("100", Text("TopPanel", "Anchor_top_right/jewel_pro/num"));
            Assert.Equal("Welcome back!", Text("MessagePanel", "Anchor_top/baseboard/des"));
            Assert.NotNull(LuaHelper.GetResManager().UnitRoot.Find("role_1001"));
            // The test's server is disposed when the test ends, and the client disconnects before
            // that.
            GameTcp.Disconnect();
        }
    }
}
