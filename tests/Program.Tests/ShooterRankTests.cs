/*
 * Checks the rank boards through the real UI, with the other players made over raw TCP
 * connections. `OtherLogsIn` sends a packed protobuf login over a `TcpClient` and keeps the
 * connection open for the test's `using`, so those players stay on the boards. Alice logs in
 * through the hall and opens RankPanel. The tests then switch tabs and the world/friends views,
 * follow a row to a profile, make bob a friend by sending his acceptance over his connection, and
 * feed `SMSG_RANK` or `SMSG_SOCAIL_LOOK` through `Message.OnNetMessage` to set up board contents
 * directly.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using landaren;
using protocol.game;
using protocol.login;
using SHOOTER;
using SHOOTER.Framework;
using UnityEngine;
using Xunit;
using static Program.Tests.Panels;

namespace Program.Tests
{
    /// <summary>
    /// SHOOTER's rank boards as the player reaches them from the hall's rank button (RankPanel), against the game server stand-in
    /// in-process on a free port. The other player logs in on a client connection of the test's own.
    /// </summary>
    public class ShooterRankTests : ShooterServerTest
    {
        /// <summary>Another player logs in on a connection of the test's own (and is known to the server from then on).</summary>
        private TcpClient OtherLogsIn(string name)
        {
            // Connects straight to the test server's port, beside the client's own connection.
            TcpClient client = new TcpClient(Servers.GameServer.Host, server.Port);
            Send(client, opclient_t.CMSG_LOGIN, new cmsg_login { username = name, password = "", pt = "test" });
            // ReadExactly blocks until those bytes arrive, so the account exists before alice logs
            // in and asks for a board.
            client.GetStream().ReadExactly(new byte[8]); // SMSG_LOGIN: the account is made
            return client;
        }

        private static void Send<T>(TcpClient client, opclient_t opcode, T msg)
        {
            // Serialises with protobuf-net and frames with NetManager.Pack, the same framing the
            // client uses, so the server reads it as a client packet.
            MemoryStream body = new MemoryStream();
            ProtoBuf.Serializer.Serialize(body, msg);
            byte[] packet = NetManager.Pack((int)opcode, body.ToArray());
            client.GetStream().Write(packet, 0, packet.Length);
        }

        private void LogInAndOpenTheRanks(string name)
        {
            ShooterHallTests.LogIn(server, name);
            Click("HallPanel", "Anchor_bottom_left/chat_panel/rank_btn");
            // At least one name means the first board has arrived, since the player's own row is
            // on it.
            Until(() => GUIRoot.HasGUI("RankPanel") && Names().Length > 0);
        }

        /// <summary>The names on the board, top first.</summary>
        private static string[] Names()
        {
            Transform content = Find("RankPanel", "right_anchor/rank_view/content");
            // Rows left inactive are skipped, so rows hidden after a shorter board are not
            // counted.
            return Enumerable.Range(0, content.childCount).Select(i => content.GetChild(i)).Where(row => row.gameObject.activeSelf).Select(row => row.Find("player_info/name").GetComponent<UILabel>().text).ToArray();
        }

        [Fact]
        public void EachTabShowsTheWorldBoardOfThePlayersTheServerKnowsWithTheOwnPlace()
        {
            using TcpClient bob = OtherLogsIn("bob");
            LogInAndOpenTheRanks("alice");
            Assert.Equal("Trophies", Text("RankPanel", "right_anchor/rank_title_area/f4_lb"));
            Assert.Equal(new[] { "bob", "alice" }, Names()); // both without trophies: the earlier player first
            Assert.Equal("alice", Text("RankPanel", "bottom_anchor/self_info/player_info/name"));
            // The own place at the bottom mirrors alice's row on the board.
            Assert.Equal("mc_two", Find("RankPanel", "bottom_anchor/self_info/rank/icon").GetComponent<UISprite>().spriteName);

            string[] titles = { "Best score", "Most kills", "Longest kill streak" };
            string[] tabs = { "hs_btn", "js_btn", "lp_btn" };
            // Each tab changes the title and refetches. The order stays bob, alice, and alice's
            // own value is 0 as a new player.
            for (int i = 0; i < tabs.Length; i++)
            {
                Click("RankPanel", "left_anchor/left_panel/" + tabs[i]);
                Until(() => Text("RankPanel", "right_anchor/rank_title_area/f4_lb") == titles[i] && !GUIRoot.HasGUI("MaskPanel"));
                Assert.Equal(new[] { "bob", "alice" }, Names());
                Assert.Equal("0", Text("RankPanel", "bottom_anchor/self_info/final_lb"));
            }
        }

        /// <summary>The avatar of the row (the board's i-th, or the own place at the bottom): named after the player's guid.</summary>
        private static Transform Avatar(int i)
        {
            // A negative i selects the own place at the bottom; any other i must be an existing
            // row index of the board.
            Transform row = i < 0 ? Find("RankPanel", "bottom_anchor/self_info") : Find("RankPanel", "right_anchor/rank_view/content").GetChild(i);
            return row.Find("tx").GetChild(0).GetChild(0);
        }

        [Fact]
        public void ARowOpensThatPlayersProfileAndItsBackReturnsToTheBoard()
        {
            using TcpClient bob = OtherLogsIn("bob");
            LogInAndOpenTheRanks("alice");
            // bob's row needs his profile from the server, hence the wait on MaskPanel; RankPanel
            // is hidden meanwhile and comes back on Back.
            UIEventListener.Get(Avatar(0).gameObject).Click();
            Until(() => GUIRoot.HasGUI("ZonePanel") && !GUIRoot.HasGUI("MaskPanel"));
            Assert.Equal("bob", Text("ZonePanel", "home_panel/data_panel/name"));
            Assert.False(GUIRoot.guis["RankPanel"].activeSelf);

            Click("BackPanel", "Anchor_top_left/top_left_panel/back_btn");
            Until(() => !GUIRoot.HasGUI("ZonePanel"));
            Assert.True(GUIRoot.guis["RankPanel"].activeSelf);

            // one's own place opens one's own profile, without asking the server
            UIEventListener.Get(Avatar(-1).gameObject).Click();
            // Asserted without waiting, since one's own profile is shown without a reply.
            Assert.Equal("alice", Text("ZonePanel", "home_panel/data_panel/name"));
        }

        [Fact]
        public void TheFriendsBoardShowsFriendsAndOneselfHighestFirstAndWorldComesBack()
        {
            using TcpClient bob = OtherLogsIn("bob");
            using TcpClient carol = OtherLogsIn("carol");
            LogInAndOpenTheRanks("alice");
            // Find takes the first row of that name, bob's, so the request goes to bob.
            Click("RankPanel", "right_anchor/rank_view/content/sc_item(Clone)/add_friend");
            Until(() => GUIRoot.HasGUI("MessagePanel") && !GUIRoot.HasGUI("MaskPanel"));
            Assert.Equal("Friend request sent.", Text("MessagePanel", "Anchor_top/baseboard/des"));
            // bob accepts over his own connection, naming alice as the target.
            Send(bob, opclient_t.CMSG_SOCIAL_ADD, new cmsg_social_add { target_guid = self.player.guid, agree = true });
            Until(() => self.friend_guids.Count == 1); // bob's yes has reached the server before the friends board is asked

            Click("RankPanel", "left_anchor/friend");
            // On the friends board the add button is hidden, so the wait ends once bob's row is
            // drawn as a friend.
            Until(() => !Find("RankPanel", "right_anchor/rank_view/content").GetChild(0).Find("add_friend").gameObject.activeSelf);
            Assert.Equal(new[] { "bob", "alice" }, Names());

            // gold for a friend: once, then its button is gone
            Transform gold = Find("RankPanel", "right_anchor/rank_view/content").GetChild(0).Find(Avatar(0).name);
            // The gold button is named after the friend's guid, like the avatar. Once pressed it
            // is hidden and that guid is stored in social_golds.
            UIEventListener.Get(gold.gameObject).Click();
            Until(() => GUIRoot.HasGUI("MessagePanel") && Text("MessagePanel", "Anchor_top/baseboard/des") == "Gold sent.");
            Assert.False(gold.gameObject.activeSelf);
            Assert.Equal(new[] { ulong.Parse(gold.name) }, self.player.social_golds);

            // the world board again on the rows the friends had: the stranger can be asked
            Click("RankPanel", "left_anchor/world");
            // The world board is redrawn over the friend rows. carol, at row 1, is not a friend,
            // so her add button is shown again.
            Assert.Equal(new[] { "bob", "carol", "alice" }, Names());
            Assert.True(AddFriendShown(1));
            Click("RankPanel", "left_anchor/friend");

            Click("RankPanel", "left_anchor/left_panel/hs_btn");
            Until(() => Text("RankPanel", "right_anchor/rank_title_area/f4_lb") == "Best score");

            // friends with other best scores (as a look answers): highest first, oneself among them
            smsg_social_look look = new smsg_social_look();
            // A hand-built look reply is dispatched as if it came from the server. Sorted by
            // max_score with alice's own 500 included: dave 900, alice 500, carol 300.
            look.socials.Add(new social_t { target_guid = 7, name = "carol", max_score = 300 });
            look.socials.Add(new social_t { target_guid = 8, name = "dave", max_score = 900 });
            self.player.max_score = 500;
            MemoryStream body = new MemoryStream();
            ProtoBuf.Serializer.Serialize(body, look);
            Message.OnNetMessage(new s_net_message((int)opclient_t.SMSG_SOCAIL_LOOK, body.ToArray()));
            Assert.Equal(new[] { "dave", "alice", "carol" }, Names());
            Assert.Equal("500", Text("RankPanel", "bottom_anchor/self_info/final_lb"));

            // the world board of this tab was not fetched yet
            Click("RankPanel", "left_anchor/world");
            // The best-score world board had not been fetched yet, so this waits for the reply's
            // three names.
            Until(() => Names().Length == 3 && !GUIRoot.HasGUI("MaskPanel"));
            Assert.Equal(new[] { "bob", "carol", "alice" }, Names());
            Assert.True(AddFriendShown(1));
        }

        private static bool AddFriendShown(int row)
        {
            // Row index into the board content, counted among all children, inactive ones too.
            return Find("RankPanel", "right_anchor/rank_view/content").GetChild(row).Find("add_friend").gameObject.activeSelf;
        }

        [Fact]
        public void ABoardScrolledToItsEndShowsTheRestAndAnotherTabHidesThem()
        {
            LogInAndOpenTheRanks("alice");
            // A board of 25 players is dispatched locally, one entry per player in each parallel
            // list.
            rank_t rank = new rank_t { guid = (ulong)RankType.T1_TUHAOBANG };
            for (int i = 0; i < 25; i++)
            {
                rank.player_guid.Add(100UL + (ulong)i); rank.name.Add("p" + i); rank.sex.Add(0); rank.level.Add(1); rank.avatar.Add(1001);
                rank.toukuang.Add(0); rank.region_id.Add(0); rank.name_color.Add(0); rank.value.Add(0);
            }
            MemoryStream body = new MemoryStream();
            ProtoBuf.Serializer.Serialize(body, new smsg_rank { rank = rank });
            Message.OnNetMessage(new s_net_message((int)opclient_t.SMSG_RANK, body.ToArray()));
            // Only the first 21 rows are shown at first.
            Assert.Equal(21, Names().Length);

            Transform view = Find("RankPanel", "right_anchor/rank_view");
            // Scrolled to the end, a drag on the last shown row (index 20) brings in the remaining
            // four, p21 to p24.
            view.GetComponent<UIScrollView>().SetDragAmount(1f, 1f, false);
            UIEventListener.Get(Find("RankPanel", "right_anchor/rank_view/content").GetChild(20).Find("bg").gameObject).Drag(Vector2.zero);
            Assert.Equal(Enumerable.Range(0, 25).Select(i => "p" + i), Names());

            Click("RankPanel", "left_anchor/left_panel/hs_btn");
            Until(() => Text("RankPanel", "right_anchor/rank_title_area/f4_lb") == "Best score" && !GUIRoot.HasGUI("MaskPanel"));
            // The next tab's board has only alice, and the rows left from the long board are
            // hidden.
            Assert.Equal(new[] { "alice" }, Names());
        }

        [Fact]
        public void BackLeavesTheBoardsForTheHall()
        {
            LogInAndOpenTheRanks("alice");
            Assert.Equal(new[] { "alice" }, Names());
            Click("BackPanel", "Anchor_top_left/top_left_panel/back_btn");
            Until(() => GUIRoot.HasGUI("HallPanel"));
            // Back closes both RankPanel and BackPanel, not only the board.
            Assert.False(GUIRoot.HasGUI("RankPanel") || GUIRoot.HasGUI("BackPanel"));
        }
    }
}
