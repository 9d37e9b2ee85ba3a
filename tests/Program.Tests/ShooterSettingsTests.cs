/*
 * Drives the hall's settings panel and the shared dialogs through their real UI paths. Each test
 * logs a player in with the LogIn imported from ShooterTeamTests, clicks widgets by path, then
 * asserts on labels, on fields of self and on what the servers answer. The constructor starts a
 * game server on a free port and the web servers. It also clears the stored settings keys and
 * reloads them, so every test starts from defaults. It empties the announcement list so that none
 * shows at login unless a test calls Announce first. Dispose closes the client side first, then
 * the hall's panels, and the servers last.
 */
using System;
using System.Collections.Generic;
using ElsaFen;
using SHOOTER;
using UnityEngine;
using Object = UnityEngine.Object;
using Xunit;
using static Program.Tests.Panels;
using static Program.Tests.ShooterTeamTests;

namespace Program.Tests
{
    /// <summary>
    /// SHOOTER's settings panel from the hall (volumes, quality, announcements, gift codes, logout) and the dialogs every panel uses
    /// (SelectPanel, MessagePanel, MaskPanel, BackPanel), against the game server and the web api stand-ins, in-process on free ports.
    /// </summary>
    public class ShooterSettingsTests : IDisposable
    {
        private readonly ShooterHallTests hall = new ShooterHallTests(); // the shooter bundle loaded, the panels closed afterwards
        /// <summary>
        /// Port 0 asks for a free port, and the tests reach it through server.Port.
        /// </summary>
        private readonly Servers.GameServer server = Servers.Program.StartGame(0);
        /// <summary>
        /// Started in the constructor together with the settings whose WebApi base the announcement
        /// urls are built on.
        /// </summary>
        private readonly Servers.HttpServer web;
        private readonly string webApi;
        private readonly MessageHandlers handlers = new MessageHandlers();

        public ShooterSettingsTests()
        {
            web = Player.StartServers(out Servers.Settings settings);
            webApi = settings.WebApi;
            // Deleting these keys makes load_set below fall back to its defaults, so a value saved
            // by an earlier test, such as the 0.4 music volume, cannot carry over.
            foreach (string key in new[] { "music_volume", "effect_volume", "quality", "eff_quality", "max_gonggao_id" })
            {
                PlayerPrefs.DeleteKey(key);
            }
            self.load_set();
            // With an empty list, the hall finds no announcement to open by itself at login.
            self.gonggao = new List<Dictionary<string, string>>();
        }

        public void Dispose()
        {
            // The client disconnects before the servers go down, and two frames let the disconnect
            // be handled before the state is left and the panels are closed.
            GameTcp.Disconnect();
            Player.Frames(2);
            State.LeaveState(State.cur_state); // the hall's role goes with it
            hall.Dispose();
            handlers.Dispose();
            web.Dispose();
            server.Dispose();
            // Reset so the next test does not inherit this test's announcement list.
            self.gonggao = new List<Dictionary<string, string>>();
        }

        private void Announce(string page)
        {
            // One entry with id 7, the id later checked against max_gonggao_id. The page name
            // picks which web api page the url points at: "1" is a page that loads and "404" one
            // that fails.
            self.gonggao = new List<Dictionary<string, string>> { new Dictionary<string, string> { ["id"] = "7", ["title"] = "News", ["url"] = webApi + "gonggao/" + page } };
        }

        private static void OpenSettings()
        {
            // The main view of SetPanel being active shows the panel opened on its first page.
            Click("HallPanel", "Anchor_left/left_panel/set_btn");
            Assert.True(Find("SetPanel", "main_panel").gameObject.activeSelf);
        }

        [Fact]
        public void VolumesGoToTheSoundManagerAndClientMusicAndTheyAndTheQualityAreKeptAcrossARestart()
        {
            LogIn("carol", server.Port);
            OpenSettings();
            Click("SetPanel", "main_panel/btn_root/mus_btn");
            // Assigning the slider values moves them as a player would. The 0.4 shows as the label
            // "40", reaches the sound manager as 40 on channel 0 and reaches Client.Music as 0.4,
            // compared to three decimals.
            Find("SetPanel", "mus_panel/sound_set/mus_volum/slider").GetComponent<UISlider>().value = 0.4f;
            Find("SetPanel", "mus_panel/sound_set/eff_volum/slider").GetComponent<UISlider>().value = 0.7f;
            Assert.Equal("40", Text("SetPanel", "mus_panel/sound_set/mus_volum/value_Label"));
            Assert.Equal(40, LuaHelper.GetSoundManager().GetVolume(0));
            Assert.Equal(0.4f, Client.Music.GetSoundVolument(), 3);
            Assert.Equal(0.7f, Client.Music.GetEffectSoundVolument(), 3);

            Click("SetPanel", "mus_panel/close_btn");
            Click("SetPanel", "main_panel/btn_root/quality_btn");
            // low sets the graphics level and high_eff the effects' quality; once ok closes the
            // panel, low reads back as quality level 0.
            Click("SetPanel", "quality_panel/low");
            Click("SetPanel", "quality_panel/high_eff");
            Click("SetPanel", "quality_panel/quality_ok_btn");
            Assert.False(GUIRoot.HasGUI("SetPanel"));
            Assert.Equal(0, QualitySettings.GetQualityLevel());

            // a restart: the managers and the player's settings again from PlayerPrefs
            Object.Destroy(AppFacade.Instance.gameObject);
            // Destroy takes effect at the end of the frame, so one frame passes before the
            // settings are read again.
            Player.Frames(1);
            // quality is set to 2 first, so reading 0 back proves load_set took it from
            // PlayerPrefs rather than leaving the old value.
            self.quality = 2;
            self.load_set();
            Assert.Equal(0, self.quality);
            // Channel 1 holds the effect volume: the 0.7 set earlier reads back as 70.
            Assert.Equal(70, LuaHelper.GetSoundManager().GetVolume(1));
            OpenSettings();
            Assert.Equal("40", Text("SetPanel", "mus_panel/sound_set/mus_volum/value_Label"));
            Click("SetPanel", "main_panel/btn_root/quality_btn");
            // The tip marks each chosen option: low and high_eff are on, high is off.
            Assert.True(Find("SetPanel", "quality_panel/low/tip").gameObject.activeSelf);
            Assert.False(Find("SetPanel", "quality_panel/high/tip").gameObject.activeSelf);
            Assert.True(Find("SetPanel", "quality_panel/high_eff/tip").gameObject.activeSelf);
            Click("SetPanel", "quality_panel/mid"); // another level keeps the effects' quality
            Click("SetPanel", "quality_panel/quality_ok_btn");
            // mid gives quality 1, while eff_quality stays at the 1 that high_eff set.
            Assert.Equal((1, 1), (self.quality, self.eff_quality));
        }

        [Fact]
        public void TheAnnouncementShowsOnceByItselfAndAgainFromItsButton()
        {
            // The announcement is set before logging in so the hall finds it on entering.
            Announce("1");
            LogIn("carol", server.Port);
            // The page loads asynchronously, so the test waits for both the panel and a non-empty
            // description.
            Until(() => GUIRoot.HasGUI("SetPanel") && Text("SetPanel", "gonggao_panel/detail_panel/m_view/desc") != "");
            Assert.StartsWith("Welcome to SHOOTER!", Text("SetPanel", "gonggao_panel/detail_panel/m_view/desc"));
            Click("SetPanel", "gonggao_panel/detail_panel/hide_btn");
            Assert.False(GUIRoot.HasGUI("SetPanel"));
            // Closing the page marks id 7 as read; the failing-page test shows the value stays 0
            // when the page does not load.
            Assert.Equal(7, self.max_gonggao_id);

            // the hall again (as after a team or a battle): read already, so it does not come by itself
            GUIRoot.HideGUI("HallPanel");
            GUIRoot.ShowGUI<HallPanel>("HallPanel");
            // Thirty frames give the hall time to open the announcement if it were going to.
            Player.Frames(30);
            Assert.False(GUIRoot.HasGUI("SetPanel"));

            OpenSettings();
            Click("SetPanel", "main_panel/btn_root/gonggao_btn");
            Until(() => Text("SetPanel", "gonggao_panel/detail_panel/m_view/desc") != "");
            Assert.StartsWith("Welcome to SHOOTER!", Text("SetPanel", "gonggao_panel/detail_panel/m_view/desc"));
            Click("SetPanel", "gonggao_panel/detail_panel/hide_btn");
            Assert.True(Find("SetPanel", "main_panel").gameObject.activeSelf);

            // in the list, an entry other than the newest opens its own page; with none, the button shows the empty list
            self.gonggao.Insert(0, new Dictionary<string, string> { ["id"] = "8", ["title"] = "Later", ["url"] = webApi + "gonggao/404" });
            // The list is rebuilt by hand so the inserted id 8 is the newest entry and 7 becomes a
            // plain row named by its id.
            GUIRoot.guis["SetPanel"].GetComponent<SetPanel>().InitGongGaoPanel();
            Click("SetPanel", "gonggao_panel/list_panel/m_view/7");
            // MaskPanel covers the page load, and its going away marks the load done.
            Until(() => !GUIRoot.HasGUI("MaskPanel"));
            Assert.True(Find("SetPanel", "gonggao_panel/detail_panel").gameObject.activeSelf);
            Click("SetPanel", "gonggao_panel/detail_panel/hide_btn");
            // With the list emptied, the button shows the empty tip instead of a detail page.
            self.gonggao.Clear();
            Click("SetPanel", "main_panel/btn_root/gonggao_btn");
            Assert.True(Find("SetPanel", "gonggao_panel/list_panel/empty_tip").gameObject.activeSelf);
        }

        [Fact]
        public void AnAnnouncementThatCannotBeLoadedIsToastedAndClosed()
        {
            Announce("404");
            LogIn("carol", server.Port);
            // The 404 page fails to load: the panel and its mask both close and only the toast
            // remains.
            Until(() => Toast() == "The announcement could not be loaded.");
            Assert.False(GUIRoot.HasGUI("SetPanel"));
            Assert.False(GUIRoot.HasGUI("MaskPanel"));
            // The announcement was never read, so max_gonggao_id keeps its reset value of 0.
            Assert.Equal(0, self.max_gonggao_id);
        }

        [Fact]
        public void AGiftCodeIsCheckedByTheServerAndGivesItsRewardsOnce()
        {
            LogIn("carol", server.Port);
            OpenSettings();
            Click("SetPanel", "main_panel/btn_root/code_btn");
            UIInput input = Find("SetPanel", "code_panel/code_input").GetComponent<UIInput>();
            // An empty input gets its own toast before any code is checked.
            Click("SetPanel", "code_panel/get_btn");
            Assert.Equal("Type a gift code first.", Toast());

            input.Type("nope");
            Click("SetPanel", "code_panel/get_btn");
            Until(() => Toast() == "This gift code is not valid.");

            input.Type("welcome");
            Click("SetPanel", "code_panel/get_btn");
            // The mask covers the wait for the server's answer and is gone once the toast comes.
            Assert.True(GUIRoot.HasGUI("MaskPanel"));
            Until(() => Toast() == "Gift received!");
            Assert.False(GUIRoot.HasGUI("MaskPanel"));
            // carol shows 100 jewels and 10 gold in the BackPanel test, so this code gives 50
            // jewels and 1190 gold.
            Assert.Equal(150, self.player.jewel);
            Assert.Equal(1200, self.player.gold);

            // Typed again after use, the same code is refused and the jewels stay at 150, so a
            // code rewards a player once.
            input.Type("welcome");
            Click("SetPanel", "code_panel/get_btn");
            Until(() => Toast() == "This gift code is not valid.");
            Assert.Equal(150, self.player.jewel);
        }

        [Fact]
        public void LogoutGoesBackToTheLoginScreenLeavesShooterAndTheNextLoginEntersTheHall()
        {
            LogIn("carol", server.Port);
            Object.DontDestroyOnLoad(new GameObject("MonoSingleton")); // what GameMain.Entry makes
            Camera.main.gameObject.SetActive(false); // ElsaFen's camera, off while SHOOTER runs
            OpenSettings();

            // acc_btn logs out. One frame later the state is back at ss_login with StartPanel
            // showing, the hall's panels are gone, the socket is closed and a main camera is
            // active again.
            Click("SetPanel", "main_panel/btn_root/acc_btn");
            Player.Frames(1);
            Assert.Equal(GameState.ss_login, State.cur_state);
            Assert.True(GUIRoot.HasGUI("StartPanel"));
            Assert.False(GUIRoot.HasGUI("SetPanel") || GUIRoot.HasGUI("HallPanel"));
            Assert.False(GameTcp.Isconnect());
            Assert.NotNull(Camera.main);

            // StartPanel keeps the name, so clicking login alone enters the hall as carol again.
            Click("StartPanel", "login_btn");
            Until(() => GUIRoot.HasGUI("HallPanel") && !GUIRoot.HasGUI("LoadPanel"));
            Assert.Equal("carol", Text("TopPanel", "Anchor_top_left/account_info/user_name"));
        }

        [Fact]
        public void SelectPanelRunsItsCancelMessagePanelFadesAndMaskPanelGivesUpAfterItsTime()
        {
            LogIn("carol", server.Port);
            bool yes = false, no = false;
            // The arguments are the message, then each button's label and action; only the clicked
            // button's action may run.
            GUIRoot.ShowGUI<SelectPanel>("SelectPanel", "Sure?", "Yes", new Action(() => yes = true), "No", new Action(() => no = true));
            Click("SelectPanel", "double_panel/no");
            Assert.True(no && !yes);
            Assert.False(GUIRoot.HasGUI("SelectPanel"));

            GUIRoot.ShowGUI<MessagePanel>("MessagePanel", "Hello");
            Assert.Equal("Hello", Toast());
            // MessagePanel closes by itself, and RunUntil gives it a limit of 10 to do so.
            Player.RunUntil(() => !GUIRoot.HasGUI("MessagePanel"), 10);

            // a request whose answer never comes (nothing answers the heartbeat): the mask, then after 10 s the dialog
            GameTcp.Send(opclient_t.CMSG_BEAT, new List<int> { (int)opclient_t.SMSG_CHECKDATA }, "");
            Assert.True(GUIRoot.HasGUI("MaskPanel"));
            Player.RunUntil(() => GUIRoot.HasGUI("SelectPanel"), 30);
            Assert.Equal("The server did not answer in time.", Text("SelectPanel", "des"));
            Assert.False(GUIRoot.HasGUI("MaskPanel"));
        }

        [Fact]
        public void BackPanelShowsTheCurrenciesAndItsCurrencyAndBackButtonsWork()
        {
            LogIn("carol", server.Port);
            Click("HallPanel", "Anchor_bottom_right/right_bottom_panel/online_btn");
            // Mode 2 of the online modes opens a panel with BackPanel on top, whose numbers are
            // carol's currencies.
            Click("HallPanel", "mode_panel/main_panel/mode_view/2");
            Assert.Equal("100", Text("BackPanel", "Anchor_top_right/jewel_pro/num"));
            Assert.Equal("10", Text("BackPanel", "Anchor_top_right/gold_pro/num"));

            // The jewel icon opens its DetailPanel, and clicking the background closes it.
            Click("BackPanel", "Anchor_top_right/jewel_pro/jewel");
            Assert.Equal("Diamond", Text("DetailPanel", "normal_des/name"));
            Click("DetailPanel", "bg");
            Assert.False(GUIRoot.HasGUI("DetailPanel"));

            Click("BackPanel", "Anchor_top_left/top_left_panel/back_btn");
            // Back returns to the hall, and TeamPanel and BackPanel close with it.
            Until(() => GUIRoot.HasGUI("HallPanel") && !GUIRoot.HasGUI("TeamPanel") && !GUIRoot.HasGUI("BackPanel"));
        }
    }
}
