/*
 * Tests RolePanel, BuyPanel, RoleGetPanel and the hall's costume and VIP panels, each starting
 * from a newly logged-in player in the hall. InTheHall sets up that start: its field initializers
 * load the shooter bundle and start the game server, its constructor goes through StartPanel to
 * the hall, and Dispose tears both down. Its Find matches a name or a path suffix at any depth.
 * Click runs two frames after the click, and ClickAndWait also waits for the server's reply.
 */
using System;
using System.Linq;
using SHOOTER;
using UnityEngine;
using Xunit;

namespace Program.Tests
{
    /// <summary>A new player logged in through StartPanel and in the hall, against the game server in-process on a free port.</summary>
    public abstract class InTheHall : IDisposable
    {
        /// <summary>
        /// Field initializers run in textual order before the constructor body, so the bundle is
        /// loaded before the server starts, and both happen before any panel opens.
        /// </summary>
        private readonly ShooterHallTests hall = new ShooterHallTests();
        private readonly Servers.GameServer server = Servers.Program.StartGame(0);

        protected InTheHall()
        {
            _ = AppFacade.Instance;
            Config.Init();
            GUIRoot.Init();
            State.ChangeState(GameState.ss_login);
            self.host = Servers.GameServer.Host;
            self.port = server.Port;
            // A fresh GUID in the name makes the server see a new player in every test, so levels,
            // gold and roles start from the same values.
            GUIRoot.guis["StartPanel"].transform.Find("username").GetComponent<UIInput>().Type("player-" + Guid.NewGuid().ToString("N"));
            Click("StartPanel", "login_btn");
            Player.RunUntil(() => GUIRoot.HasGUI("HallPanel") && !GUIRoot.HasGUI("LoadPanel"), 10, true);
            Player.RunUntil(() => !GUIRoot.HasGUI("MaskPanel"), 10, true); // a new announcement the hall shows loads its page first
        }

        public void Dispose()
        {
            GameTcp.Disconnect();
            server.Dispose();
            // The connection is dropped before the server stops, and the role model is removed
            // before hall.Dispose closes the panels and clears the player data.
            HallScene.Instance.RemoveRole();
            hall.Dispose();
        }

        /// <summary>The object of that name under the panel, at any depth (list items are clones).</summary>
        protected static Transform Find(string panel, string name)
        {
            // The true argument makes the search include inactive objects. A name matches either
            // an object's own name or the end of its full path, so "roleinf_panel/name" picks the
            // label under that parent. First returns the earliest match in hierarchy order and
            // throws InvalidOperationException when nothing matches.
            return GUIRoot.guis[panel].GetComponentsInChildren<Transform>(true).First(t => t.name == name || Path(t).EndsWith("/" + name));
        }

        private static string Path(Transform t)
        {
            return t.parent == null ? t.name : Path(t.parent) + "/" + t.name;
        }

        protected static void Click(string panel, string name)
        {
            UIEventListener.Get(Find(panel, name).gameObject).Click();
            // The two frames let the click's handlers open or update panels before the caller
            // reads them.
            Player.Frames(2);
        }

        protected static string Text(string panel, string name)
        {
            return Find(panel, name).GetComponent<UILabel>().text;
        }

        /// <summary>Clicks, then runs frames until the reply of the game server has come and the mask is gone.</summary>
        protected static void ClickAndWait(string panel, string name, Func<bool> done)
        {
            Click(panel, name);
            // done and the mask check sit in one condition, so the wait ends only once the reply
            // has changed the state and no MaskPanel remains.
            Player.RunUntil(() => done() && !GUIRoot.HasGUI("MaskPanel"), 10, true);
        }
    }

    /// <summary>
    /// Roles, costumes and the VIP cards as a player reaches them from the hall: RolePanel (level up, buy through BuyPanel, the
    /// battle role, RoleToHall), the hall's costume and VIP panels.
    /// </summary>
    public class RolePanelTests : InTheHall
    {
        private static void OpenRole(int id)
        {
            Click("HallPanel", "role_btn");
            Click("RolePanel", "role_icon/" + id);
        }

        [Fact]
        public void ARoleLevelsUpForItsGoldAndShards()
        {
            OpenRole(1001);
            Assert.Equal("Scout", Text("RolePanel", "roleinf_panel/name"));
            Assert.Equal("Lv.1", Text("RolePanel", "roleinf_panel/halo_skill/Label"));
            Click("RolePanel", "upgrade_btn");
            Assert.Equal("[fcf36d]200", Text("RolePanel", "gold_cost/Label"));

            // Level 2 appears only after the server's reply is applied. 800 gold left after a cost
            // of 200 means the new player started with 1000.
            ClickAndWait("RolePanel", "detail_panel/up_btn", () => self.get_role_id(1001).level == 2);
            Assert.Equal(800, self.player.gold);
            Assert.Equal(8, self.get_item_num(4001));
            Assert.Equal("Lv.2", Text("RolePanel", "roleinf_panel/halo_skill/Label"));
            Assert.Equal("1100", Text("RolePanel", "roleinf_panel/hp_slider/Label"));
        }

        [Fact]
        public void TooLittleGoldGivesTheMessageAndSendsNothing()
        {
            OpenRole(1001);
            // The gold is lowered on the client only. 100 is below the 200 the level-up costs, so
            // the panel refuses it: no mask appears and the level stays 1.
            self.player.gold = 100;
            Click("RolePanel", "upgrade_btn");
            Click("RolePanel", "detail_panel/up_btn");
            Assert.Equal("Not enough gold to level up.", Text("MessagePanel", "des"));
            Assert.False(GUIRoot.HasGUI("MaskPanel"));
            Assert.Equal(1, self.get_role_id(1001).level);
        }

        [Fact]
        public void ARoleBoughtThroughBuyPanelGoesToBattleAndShowsInTheHall()
        {
            OpenRole(1002);
            Assert.Null(self.get_role_id(1002));
            Click("RolePanel", "craft_btn");
            Assert.Equal("Sniper", Text("BuyPanel", "item_name"));
            Assert.Equal("1/1", Text("BuyPanel", "buy_amount/Label"));

            ClickAndWait("BuyPanel", "buy_panel/ok_btn", () => self.get_role_id(1002) != null);
            // 500 gold remains; with the 1000 a new player starts with, the role cost 500.
            Assert.Equal(500, self.player.gold);
            Assert.False(GUIRoot.HasGUI("BuyPanel"));
            Click("RoleGetPanel", "HechengPanel/Anchor_bottom/ok_btn"); // the new role's showcase hid RolePanel until it is closed

            ClickAndWait("RolePanel", "battle_btn", () => self.player.role_on == self.get_role_id(1002).guid);
            Click("BackPanel", "back_btn");
            Click("BackPanel", "back_btn");
            Assert.True(GUIRoot.HasGUI("HallPanel"));
            Assert.False(GUIRoot.HasGUI("RolePanel"));
            Assert.NotNull(LuaHelper.GetResManager().UnitRoot.Find("role_1002"));
        }

        [Fact]
        public void AVipRoleTakesThePlayerToTheHallsVipPanel()
        {
            OpenRole(3005);
            Click("RolePanel", "craft_btn");
            // craft_btn on role 3005 does not open BuyPanel. It closes RolePanel and opens the
            // hall's VIP panel instead.
            Assert.False(GUIRoot.HasGUI("RolePanel"));
            Assert.True(Find("HallPanel", "vip_panel").gameObject.activeSelf);
        }

        [Fact]
        public void TheCostumeListShowsTheSelectedCostume()
        {
            Click("HallPanel", "battle_item_btn");
            Assert.True(Find("HallPanel", "item_panel").gameObject.activeSelf);
            Assert.Equal("[bd985b]Desert camo", Text("HallPanel", "item_panel/main_panel/name"));
            // 3102 is the name of a cloned list item, which the any-depth Find reaches without its
            // path.
            Click("HallPanel", "3102");
            Assert.Equal("[bd985b]Night camo", Text("HallPanel", "item_panel/main_panel/name"));
            Assert.Equal("A dark suit for night battles.", Text("HallPanel", "item_panel/main_panel/desc"));
        }

        [Fact]
        public void BuyingACardShowsItsPriceAndTheStoreAnswersUnpaid()
        {
            Click("HallPanel", "vip_btn");
            Assert.Equal("$5", Text("HallPanel", "vip_m/price"));
            Assert.Equal("$30", Text("HallPanel", "vip_y/price"));
            Click("HallPanel", "vip_m_btn");
            Assert.Equal("The payment was not completed.", Text("MessagePanel", "des"));
            Assert.Equal(0UL, self.player.yue_time);
        }
    }
}
