using System;
using System.IO;
using System.Linq;
using System.Net.Sockets;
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
    public class ShooterRankTests : IDisposable
    {
        private readonly ShooterHallTests hall = new ShooterHallTests(); // the shooter bundle loaded, the panels closed afterwards
        private readonly Servers.GameServer server = Servers.Program.StartGame(0);

        public void Dispose()
        {
            GameTcp.Disconnect();
            Player.Frames(2);
            hall.Dispose();
            server.Dispose();
        }

        /// <summary>Another player logs in (and is known to the server from then on).</summary>
        private void OtherLogsIn(string name)
        {
            using TcpClient client = new TcpClient(Servers.GameServer.Host, server.Port);
            MemoryStream body = new MemoryStream();
            ProtoBuf.Serializer.Serialize(body, new cmsg_login { username = name, password = "", pt = "test" });
            byte[] packet = NetManager.Pack((int)opclient_t.CMSG_LOGIN, body.ToArray());
            client.GetStream().Write(packet, 0, packet.Length);
            client.GetStream().ReadExactly(new byte[8]); // SMSG_LOGIN: the account is made
        }

        private void LogInAndOpenTheRanks(string name)
        {
            LogIn(server.Port, name);
            Click("HallPanel", "Anchor_bottom_left/chat_panel/rank_btn");
            Until(() => GUIRoot.HasGUI("RankPanel") && !GUIRoot.HasGUI("MaskPanel"));
        }

        /// <summary>The names on the board, top first.</summary>
        private static string[] Names()
        {
            Transform content = Find("RankPanel", "right_anchor/rank_view/content");
            return Enumerable.Range(0, content.childCount).Select(i => content.GetChild(i)).Where(row => row.gameObject.activeSelf).Select(row => row.Find("player_info/name").GetComponent<UILabel>().text).ToArray();
        }

        [Fact]
        public void EachTabShowsTheWorldBoardOfThePlayersTheServerKnowsWithTheOwnPlace()
        {
            OtherLogsIn("bob");
            LogInAndOpenTheRanks("alice");
            Assert.Equal("Trophies", Text("RankPanel", "right_anchor/rank_title_area/f4_lb"));
            Assert.Equal(new[] { "bob", "alice" }, Names()); // both without trophies: the earlier player first
            Assert.Equal("alice", Text("RankPanel", "bottom_anchor/self_info/player_info/name"));
            Assert.Equal("mc_two", Find("RankPanel", "bottom_anchor/self_info/rank/icon").GetComponent<UISprite>().spriteName);

            string[] titles = { "Best score", "Most kills", "Longest kill streak" };
            string[] tabs = { "hs_btn", "js_btn", "lp_btn" };
            for (int i = 0; i < tabs.Length; i++)
            {
                Click("RankPanel", "left_anchor/left_panel/" + tabs[i]);
                Until(() => Text("RankPanel", "right_anchor/rank_title_area/f4_lb") == titles[i] && !GUIRoot.HasGUI("MaskPanel"));
                Assert.Equal(new[] { "bob", "alice" }, Names());
                Assert.Equal("0", Text("RankPanel", "bottom_anchor/self_info/final_lb"));
            }
        }

        [Fact]
        public void BackLeavesTheBoardsForTheHall()
        {
            LogInAndOpenTheRanks("alice");
            Assert.Equal(new[] { "alice" }, Names());
            Click("BackPanel", "Anchor_top_left/top_left_panel/back_btn");
            Until(() => GUIRoot.HasGUI("HallPanel"));
            Assert.False(GUIRoot.HasGUI("RankPanel") || GUIRoot.HasGUI("BackPanel"));
        }
    }
}
