/*
 * Drives the shooter client through its team, invite, chat, matching and battle screens by
 * clicking panels and waiting on their state. A game server and a battle server run in the same
 * process, and a second player talks to the game server over a connection of its own. Each test
 * gets a fresh pair of servers from the field initialisers and the constructor. Dispose tears down
 * the client connections, the client's state and the message handlers before it stops the servers.
 * In each test LogIn comes before any panel is clicked, and the helpers below assume the hall or
 * TeamPanel is showing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using protocol.game;
using protocol.login;
using SHOOTER;
using SHOOTER.Framework;
using UnityEngine;
using Xunit;
using static Program.Tests.Panels;
using OtherPlayer = Program.Tests.ShooterSocialTests.OtherPlayer;

namespace Program.Tests
{
    /// <summary>
    /// SHOOTER's teams as the player reaches them from the hall's mode panel (TeamPanel, NoticePanel's invites), matching and the
    /// battle connections (BattleTcp over UDP, BattleStateTcp) against the game and battle server stand-ins, in-process on free
    /// ports. The other player is a client connection of the test's own.
    /// </summary>
    public class ShooterTeamTests : IDisposable
    {
        /// <summary>
        /// Field initialisers run in textual order, so this is built first, then the game server,
        /// then the handler snapshot, all before the constructor body starts the battle server.
        /// </summary>
        private readonly ShooterHallTests hall = new ShooterHallTests(); // the shooter bundle loaded, the panels closed afterwards
        /// <summary>
        /// Port 0 here; the tests read the port actually in use back from server.Port.
        /// </summary>
        private readonly Servers.GameServer server = Servers.Program.StartGame(0);
        private readonly Servers.BattleServer battle;
        /// <summary>
        /// Taken at construction, before any LogIn has called Message.Init, so it holds the
        /// handlers as they were before this test.
        /// </summary>
        private readonly MessageHandlers handlers = new MessageHandlers();

        public ShooterTeamTests()
        {
            // The battle server is started from the game server, so it can only be made in the
            // body, once the field initialisers have created server.
            battle = Servers.Program.StartBattle(server);
            // Half a second keeps the matching tests short; the battle test raises it to a minute
            // to cancel a match, then sets it back.
            server.MatchTime = TimeSpan.FromSeconds(0.5);
            battle.Duration = System.Threading.Timeout.InfiniteTimeSpan; // a battle ends when the test ends it
        }

        public void Dispose()
        {
            // Client connections close first, battle before game, while both servers are still
            // running; two frames then pass before the state is left.
            BattleTcp.Disconnect();
            GameTcp.Disconnect();
            Player.Frames(2);
            State.LeaveState(State.cur_state); // the hall's role goes with it
            hall.Dispose();
            // Handlers are restored only after the state is left and the hall disposed, so those
            // steps still run with this test's handlers; the servers stop last.
            handlers.Dispose();
            battle.Dispose();
            server.Dispose();
        }

        /// <summary>Message's handlers are static: those a test adds (Message.Init's own) go again when it ends.</summary>
        internal sealed class MessageHandlers : IDisposable
        {
            /// <summary>
            /// Each list is copied as well as the dictionary: Message.Init and the tests add to the
            /// live lists, and those additions must not reach the snapshot.
            /// </summary>
            private readonly Dictionary<string, List<Action<s_net_message>>> net = Message.net_handles.ToDictionary(h => h.Key, h => h.Value.ToList());
            private readonly Dictionary<string, List<Action<s_message>>> local = Message.handles.ToDictionary(h => h.Key, h => h.Value.ToList());

            public void Dispose()
            {
                // The dictionaries are replaced outright rather than pruned, so every handler
                // added since construction goes, including any under keys that did not exist then.
                Message.net_handles = net;
                Message.handles = local;
            }
        }

        private void LogIn(string name)
        {
            // Logs in to this test's own game server.
            LogIn(name, server.Port);
        }

        /// <summary>What GameMain does (Message's own handlers: a test's MessageHandlers takes them away again), then StartPanel's login.</summary>
        internal static void LogIn(string name, int port)
        {
            // Reading the singleton only forces it into being before Config, Message and GUIRoot
            // are initialised, in that order.
            _ = AppFacade.Instance;
            Config.Init();
            Message.Init();
            GUIRoot.Init();
            // StartPanel is read from GUIRoot.guis only after this change to the login state.
            State.ChangeState(GameState.ss_login);
            // Host and port are set before the login click, so the connection goes to the game
            // server the caller names.
            self.host = Servers.GameServer.Host;
            self.port = port;
            GUIRoot.guis["StartPanel"].transform.Find("username").GetComponent<UIInput>().Type(name);
            Click("StartPanel", "login_btn");
            // Callers start with the hall up and LoadPanel gone; 10 is the limit handed to
            // RunUntil.
            Player.RunUntil(() => GUIRoot.HasGUI("HallPanel") && !GUIRoot.HasGUI("LoadPanel"), 10, true);
        }

        /// <summary>The hall's online button, then a mode of the mode panel.</summary>
        private static void ChooseMode(int mode)
        {
            Click("HallPanel", "Anchor_bottom_right/right_bottom_panel/online_btn");
            // The mode is the name of a child of mode_view, so ChooseMode(1) clicks the object
            // named "1".
            Click("HallPanel", "mode_panel/main_panel/mode_view/" + mode);
            // MaskPanel shows while a team reply is awaited; waiting for it to go means the reply
            // has arrived before the caller clicks on.
            Until(() => GUIRoot.HasGUI("TeamPanel") && !GUIRoot.HasGUI("MaskPanel"));
        }

        /// <summary>BackPanel's back asks first, then the team is left and the hall comes back.</summary>
        private static void LeaveTheTeam()
        {
            Click("BackPanel", "Anchor_top_left/top_left_panel/back_btn");
            Until(() => GUIRoot.HasGUI("SelectPanel"));
            Assert.Equal("Leave the team?", Text("SelectPanel", "des"));
            Click("SelectPanel", "double_panel/yes");
            Assert.True(GUIRoot.HasGUI("MaskPanel")); // waiting for SMSG_TEAM_EXIT
            // The panel closes only once the exit reply has come, and the hall must be showing
            // again after it.
            Until(() => !GUIRoot.HasGUI("TeamPanel"));
            Assert.True(GUIRoot.HasGUI("HallPanel"));
        }

        private static string[] Members()
        {
            Transform grid = Find("TeamPanel", "main_panel/Ancheor_member/Grid");
            // Slots whose name label is inactive are empty and left out, so the array holds only
            // the players, in the grid's child order; in these tests the team's creator comes
            // first.
            return Enumerable.Range(0, grid.childCount).Select(i => grid.GetChild(i).Find("name")).Where(n => n.gameObject.activeSelf).Select(n => n.GetComponent<UILabel>().text).ToArray();
        }

        internal static string Toast()
        {
            // Null when no MessagePanel is open, so Until(() => Toast() == text) keeps waiting
            // instead of failing on a missing panel.
            return GUIRoot.HasGUI("MessagePanel") ? Text("MessagePanel", "Anchor_top/baseboard/des") : null;
        }

        [Fact]
        public void TheTeamModeMakesAFreeTeamAndAPaidTeamCostsTheTicketOfTMode()
        {
            LogIn("alice");
            // Mode 1 makes a team at once, with alice alone in it.
            ChooseMode(1);
            Assert.True(Find("TeamPanel", "main_panel").gameObject.activeSelf);
            Assert.Equal(new[] { "alice" }, Members());

            LeaveTheTeam();

            ChooseMode(2);
            // Mode 2 first asks for the team type, and only the paid button goes on to the team.
            Assert.True(Find("TeamPanel", "Team_type_panel").gameObject.activeSelf);
            Click("TeamPanel", "Team_type_panel/Teams/charge_c_btn");
            Until(() => Find("TeamPanel", "main_panel").gameObject.activeSelf);
            // The ticket is taken as soon as the paid team exists; BackPanel's gold_pro label then
            // reads 5.
            Assert.Equal(500UL, self.player.amcp);
            Assert.Equal("5", Text("BackPanel", "Anchor_top_right/gold_pro/num"));
        }

        [Fact]
        public void APaidTeamWithTooLittleAmcpGetsTheTicketError()
        {
            LogIn("alice");
            // Each test starts a fresh server with alice. One ticket leaves 500 in the test above,
            // and two leave 0 here, so each ticket costs 500 and the third try finds 0, below 500.
            for (int i = 0; i < 2; i++)
            {
                ChooseMode(2);
                Click("TeamPanel", "Team_type_panel/Teams/charge_c_btn");
                Until(() => Find("TeamPanel", "main_panel").gameObject.activeSelf);
                LeaveTheTeam();
            }
            ChooseMode(2);
            Click("TeamPanel", "Team_type_panel/Teams/charge_c_btn");
            Until(() => Toast() == "Not enough AMCP for the ticket.");
            // The refusal keeps the type choice open and takes nothing more, leaving amcp at 0.
            Assert.True(Find("TeamPanel", "Team_type_panel").gameObject.activeSelf);
            Assert.Equal(0UL, self.player.amcp);
        }

        [Fact]
        public void TheTeamListShowsATeamOfTheTypeAndJoiningItTellsItsMembers()
        {
            using OtherPlayer bob = new OtherPlayer(server.Port, "bob");
            bob.Send(opclient_t.CMSG_TEAM_CREATE, new cmsg_team_create { team_type = 1 });
            // Waiting for bob's create reply makes sure his team exists before alice looks for it.
            bob.Receive<smsg_team_create>(opclient_t.SMSG_TEAM_CREATE);
            LogIn("alice");
            ChooseMode(2);

            // Join_btn opens the team list rather than creating a team.
            Click("TeamPanel", "Team_type_panel/Teams/Join_btn");
            Until(() => Find("TeamPanel", "TeamList_panel").gameObject.activeSelf && !GUIRoot.HasGUI("MaskPanel"));
            Assert.Equal("bob", Text("TeamPanel", "TeamList_panel/ScrollView/grid/0/nameLabel"));
            // Type 1 is the free type (the invite test's text calls it a free team), so the paid
            // filter shows the empty notice and the free filter brings bob's team back.
            Click("TeamPanel", "TeamList_panel/left_panel/charge_t_btn");
            Until(() => Find("TeamPanel", "TeamList_panel/empty_info").gameObject.activeSelf);
            Click("TeamPanel", "TeamList_panel/left_panel/free_t_btn");
            Until(() => !Find("TeamPanel", "TeamList_panel/empty_info").gameObject.activeSelf);
            // Refresh asks the server again; once the mask is gone, entry 0 must still be there.
            Click("TeamPanel", "TeamList_panel/btns/refresh_btn");
            Until(() => !GUIRoot.HasGUI("MaskPanel"));
            Assert.True(Find("TeamPanel", "TeamList_panel/ScrollView/grid/0").gameObject.activeSelf);

            // Create_btn on a list entry joins that team.
            Click("TeamPanel", "TeamList_panel/ScrollView/grid/0/Create_btn");
            Until(() => Find("TeamPanel", "main_panel").gameObject.activeSelf && Members().Length == 2);
            // Bob, who made the team, is listed before alice, who joined it.
            Assert.Equal(new[] { "bob", "alice" }, Members());
            // The member already in the team is told of the newcomer.
            Assert.Equal("alice", bob.Receive<smsg_team_other_join>(opclient_t.SMSG_TEAM_OTHER_JOIN).member.player.name);
        }

        [Fact]
        public void AnInviteReachesThePlayerThroughNoticePanelWhoAcceptsAndIsInTheTeam()
        {
            LogIn("alice");
            using OtherPlayer bob = new OtherPlayer(server.Port, "bob");
            bob.Send(opclient_t.CMSG_TEAM_CREATE, new cmsg_team_create { team_type = 1 });
            bob.Send(opclient_t.CMSG_TEAM_INVERT, new cmsg_team_invert { target_guid = self.player.guid });
            // Bob's own connection gets SMSG_TEAM_INVERT_FROM back, naming alice's guid as the
            // target.
            Assert.Equal(self.player.guid, bob.Receive<smsg_team_invert_from>(opclient_t.SMSG_TEAM_INVERT_FROM).target_guid);

            // The invite reaches alice's client, and NoticePanel's right anchor turns active to
            // show it.
            Until(() => Find("NoticePanel", "Anchor_right").gameObject.activeSelf);
            Assert.Equal("bob invites you to a free team.", Text("NoticePanel", "Anchor_right/invert_view/grid/0/name"));
            Click("NoticePanel", "Anchor_right/invert_view/grid/0/ok_btn");
            // Accepting takes alice from the hall straight into the team: HallPanel must close
            // while TeamPanel shows both members.
            Until(() => GUIRoot.HasGUI("TeamPanel") && Members().Length == 2 && !GUIRoot.HasGUI("HallPanel"));
            Assert.Equal(new[] { "bob", "alice" }, Members());

            // a second invite within 30 s is refused
            bob.Send(opclient_t.CMSG_TEAM_INVERT, new cmsg_team_invert { target_guid = self.player.guid });
            Assert.Equal(50207, bob.Receive<smsg_error>(opclient_t.SMSG_ERROR).code);
        }

        [Fact]
        public void ARecommendedPlayerIsInvitedOnceIn30Seconds()
        {
            using OtherPlayer bob = new OtherPlayer(server.Port, "bob");
            LogIn("alice");
            ChooseMode(1);
            // Bob is online before alice opens her team, so he can be listed as a recommended
            // player in entry 0.
            Until(() => Find("TeamPanel", "main_panel/Anchor_right/invert_view/content/0") != null);
            Assert.Equal("bob", Text("TeamPanel", "main_panel/Anchor_right/invert_view/content/0/name"));

            Click("TeamPanel", "main_panel/Anchor_right/invert_view/content/0/invert_btn");
            Assert.Equal("alice", bob.Receive<smsg_team_invert>(opclient_t.SMSG_TEAM_INVERT).player.name);
            // The button's label turns into a countdown starting "Invite(3"; waiting for it means
            // the cooldown has begun before the second click.
            Until(() => Text("TeamPanel", "main_panel/Anchor_right/invert_view/content/0/invert_btn/Label").StartsWith("Invite(3"));
            Click("TeamPanel", "main_panel/Anchor_right/invert_view/content/0/invert_btn");
            // The refusal is read right after the click, with no wait, so it is shown within the
            // click itself.
            Assert.Equal("Invited already, please wait.", Toast());
        }

        [Fact]
        public void TheLeaderKicksAMemberAndTeamChatRejectsAnEmptyTextOrALineBreak()
        {
            LogIn("alice");
            ChooseMode(1);
            using OtherPlayer bob = new OtherPlayer(server.Port, "bob");
            // Bob joins by alice's player guid, into the team she just made in mode 1.
            bob.Send(opclient_t.CMSG_TEAM_JOIN, new cmsg_team_join { player_guid = self.player.guid });
            Until(() => Members().Length == 2);

            UIInput input = Find("TeamPanel", "main_panel/Anchor_bottom_left/chat_input").GetComponent<UIInput>();
            Click("TeamPanel", "main_panel/Anchor_bottom_left/chat_btn");
            // Both chat refusals are read straight after the click. Bob's first chat message is
            // "ready?", so neither refused text was sent.
            Assert.Equal("Type a message first.", Toast());
            input.Type("a\nb");
            Click("TeamPanel", "main_panel/Anchor_bottom_left/chat_btn");
            Assert.Equal("A message cannot hold a line break.", Toast());
            input.Type("ready?");
            Click("TeamPanel", "main_panel/Anchor_bottom_left/chat_btn");
            // The chat line is shown as name:text.
            Until(() => Text("TeamPanel", "main_panel/Anchor_left/chat_panel/ChatContent") == "alice:ready?");
            Assert.Equal("ready?", bob.Receive<smsg_team_chat>(opclient_t.SMSG_TEAM_CHAT).text);

            // Slot 1 is the second member, bob; its del button is the leader's kick.
            Click("TeamPanel", "main_panel/Ancheor_member/Grid/1/del");
            Until(() => Members().Length == 1);
            // Bob is told of the kick with his own guid.
            Assert.Equal(bob.guid, bob.Receive<smsg_team_kick>(opclient_t.SMSG_TEAM_KICK).player_guid);
        }

        [Fact]
        public void AMatchedTeamGoesToBattleAndTheEndOfTheBattleBringsItBackToTheHall()
        {
            LogIn("alice");
            ChooseMode(1);
            server.MatchTime = TimeSpan.FromMinutes(1); // this match is cancelled before it can come
            Click("TeamPanel", "main_panel/Anchor_center/start_btn");
            // While queued, the button's label turns to Matching…; a second click on it cancels
            // and brings back "Start matching".
            Until(() => Text("TeamPanel", "main_panel/Anchor_center/start_btn/Label").StartsWith("Matching"));
            Click("TeamPanel", "main_panel/Anchor_center/start_btn"); // cancel
            Until(() => Text("TeamPanel", "main_panel/Anchor_center/start_btn/Label") == "Start matching");
            // Back to half a second, so the next start matches quickly.
            server.MatchTime = TimeSpan.FromSeconds(0.5);
            Click("TeamPanel", "main_panel/Anchor_center/start_btn");

            // Entering the battle state closes TeamPanel. The battle scene then loads and opens
            // BattleStateTcp, and by then BattleTcp must be connected too.
            Until(() => State.cur_state == GameState.ss_battle);
            Assert.False(GUIRoot.HasGUI("TeamPanel"));
            Until(() => Battle.is_loaded && LuaHelper.GetNetManager().Isconnect("BattleStateTcp"));
            Assert.True(BattleTcp.Isconnect());
            Assert.False(GUIRoot.HasGUI("HallPanel"));

            // Duration is infinite, so only this call ends the battle.
            battle.End();
            Until(() => GUIRoot.HasGUI("SelectPanel") && Text("SelectPanel", "des") == "The battle is over.");
            Click("SelectPanel", "single_panel/single");
            // The dialog's single button loads the hall again.
            Until(() => GUIRoot.HasGUI("HallPanel") && !GUIRoot.HasGUI("LoadPanel"));
            Assert.Equal(GameState.ss_hall, State.cur_state);

            // the battle's end (SMSG_BATTLE_END): first place, a cup, the mode's exp, a slot chest, the won battle counted
            Until(() => self.player.battle_num == 1);
            Assert.Equal((1, 1, 1, 20), (self.battle_results[0].rank, self.player.cup, self.player.box_zd_num, self.player.exp));
            Assert.Equal((1, 1), (self.get_daily_num(2), self.get_task_num(102))); // Fighter, Win a battle
            // the game server kept the chests: ChestShowPanel asks it for them
            Click("HallPanel", "Anchor_top_right/top_right_panel/chest_btn");
            Until(() => GUIRoot.HasGUI("ChestShowPanel") && !GUIRoot.HasGUI("MaskPanel"));
            // The chest panel asks the game server and shows the one chest against its three
            // slots.
            Assert.Equal("1/3", Text("ChestShowPanel", "main_panel/battle_chest/Label"));
            Assert.Equal("Silver chest", Find("ChestShowPanel", "main_panel/Scroll View/content").GetChild(1).Find("name").GetComponent<UILabel>().text);
        }

        [Fact]
        public void ModeZeroIsTheOfflineBattleAndALostConnectionThereLeadsBackToTheHall()
        {
            LogIn("alice");
            // StartGame takes the mode from the object's name, so a GameObject named "0" starts
            // mode 0 with no mode panel, team or matching.
            HallPanel.Instance.StartGame(new GameObject("0"));
            Until(() => State.cur_state == GameState.ss_ofbattle && Battle.is_loaded && !GUIRoot.HasGUI("LoadPanel"));
            // The offline battle opens no battle connection.
            Assert.False(Battle.is_online);
            Assert.False(BattleTcp.Isconnect());

            // Only the game server's connections drop, yet the offline battle still reports the
            // loss and returns to the hall.
            server.DropAll();
            Until(() => GUIRoot.HasGUI("SelectPanel") && Text("SelectPanel", "des") == "The connection to the server was lost.");
            Click("SelectPanel", "single_panel/single");
            Until(() => State.cur_state == GameState.ss_hall && GUIRoot.HasGUI("HallPanel"));
        }

        [Fact]
        public void ABattleServerThatIsNotThereGetsTheConnectFailDialog()
        {
            // The battle server is gone before anything starts, so the start click ends in the
            // connect-fail dialog.
            battle.Dispose();
            LogIn("alice");
            ChooseMode(1);
            Click("TeamPanel", "main_panel/Anchor_center/start_btn");
            Until(() => GUIRoot.HasGUI("SelectPanel") && Text("SelectPanel", "des") == "Cannot reach the battle server.");
            // The client stays in the hall state and the mask is cleared, so the hall can be used
            // again.
            Assert.Equal(GameState.ss_hall, State.cur_state);
            Assert.False(GUIRoot.HasGUI("MaskPanel"));
        }
    }
}
