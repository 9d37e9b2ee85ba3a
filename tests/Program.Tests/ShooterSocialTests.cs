/*
 * Exercises friends and chat from the hall. The player logs in through the UI with LogIn, while
 * OtherPlayer drives a second account over a raw TCP connection to the same game server, packing
 * and reading the protobuf messages itself. Tests act in the UI and then check what the other
 * client receives, or send from the other client and wait with Until for the panels and self's
 * social fields to follow. LogIn registers Message's handlers only when they are missing. For that
 * reason the handler tables are snapshotted when the test object is built, and Dispose puts those
 * copies back after closing the connection, the hall's panels and the server.
 */
using System;
using System.Collections.Generic;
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
    /// SHOOTER's friends and chat as the player reaches them from the hall (FriendPanel, NoticePanel's request dialog, ZonePanel's
    /// black-list button, ChatPanel and the hall's chat view) against the game server stand-in, in-process on a free port. The
    /// other player is a client connection of the test's own.
    /// </summary>
    public class ShooterSocialTests : IDisposable
    {
        private readonly ShooterHallTests hall = new ShooterHallTests(); // the shooter bundle loaded, the panels closed afterwards
        internal readonly Servers.GameServer server = Servers.Program.StartGame(0);
        // Message's handlers as they were before the test (Message.Init's static ones stay for this test only)
        private readonly Dictionary<string, List<Action<s_net_message>>> netHandles = Message.net_handles.ToDictionary(p => p.Key, p => p.Value.ToList());
        /// <summary>
        /// Each list is copied with ToList, so handlers added to the live lists during the test do
        /// not show up in these snapshots.
        /// </summary>
        private readonly Dictionary<string, List<Action<s_message>>> handles = Message.handles.ToDictionary(p => p.Key, p => p.Value.ToList());

        public void Dispose()
        {
            GameTcp.Disconnect();
            Player.Frames(2);
            hall.Dispose();
            server.Dispose();
            // Restored after the server is gone, so the next test starts with the handlers that
            // were there before this one.
            Message.net_handles = netHandles;
            Message.handles = handles;
        }

        /// <summary>Another player: a client connection of the test's own, logged in and sent its player.</summary>
        internal sealed class OtherPlayer : IDisposable
        {
            private readonly TcpClient client;
            public readonly ulong guid;

            public OtherPlayer(int port, string name)
            {
                // The 10 second ReceiveTimeout makes a read that gets nothing throw instead of
                // blocking the test indefinitely.
                client = new TcpClient(Servers.GameServer.Host, port) { ReceiveTimeout = 10000 };
                Send(opclient_t.CMSG_LOGIN, new cmsg_login { username = name, pt = "test" });
                // The login answer carries the account guid, which the tests use to find this
                // player's rows in the panels, since those rows are named by guid.
                guid = Receive<smsg_login>(opclient_t.SMSG_LOGIN).acc.guid;
                // Reading the social data that follows means the constructor returns only once the
                // player is fully in.
                Send(opclient_t.CMSG_LOGIN_PLAYER, new cmsg_login_player());
                Receive<smsg_social_data>(opclient_t.SMSG_SOCIAL_DATA);
            }

            public void Send<T>(opclient_t opcode, T msg)
            {
                // Serializes msg with protobuf-net and wraps the bytes with NetManager.Pack under
                // the opcode.
                MemoryStream ms = new MemoryStream();
                ProtoBuf.Serializer.Serialize(ms, msg);
                byte[] packet = NetManager.Pack((int)opcode, ms.ToArray());
                client.GetStream().Write(packet, 0, packet.Length);
            }

            /// <summary>The next message with that opcode (the others before it are skipped).</summary>
            public T Receive<T>(opclient_t opcode)
            {
                // Header layout as read here: byte 0 is a flag handed to Unpack, bytes 2-3 hold
                // the opcode and bytes 4-7 the body length.
                byte[] head = new byte[8];
                while (true)
                {
                    // ReadExactly throws if the stream ends early. The whole body is read even for
                    // a skipped message, so the next header starts at the right place.
                    client.GetStream().ReadExactly(head);
                    byte[] body = new byte[BitConverter.ToInt32(head, 4)];
                    client.GetStream().ReadExactly(body);
                    if (BitConverter.ToUInt16(head, 2) == (int)opcode)
                    {
                        // Only the body of the matching message is unpacked and deserialized.
                        return ProtoBuf.Serializer.Deserialize<T>(new MemoryStream(NetManager.Unpack(head[0] != 0, body)));
                    }
                }
            }

            public void Dispose()
            {
                client.Close();
            }
        }

        /// <summary>What GameMain does (Message's own handlers, unless there already), then StartPanel's login.</summary>
        internal void LogIn(string name)
        {
            // Evaluated only for the getter's effect of making the facade exist before anything
            // uses it.
            _ = AppFacade.Instance;
            Config.Init();
            // Message.Init runs only when no SMSG_SOCIAL_DATA handler is registered, so a second
            // LogIn within one test does not run it again.
            if (!Message.net_handles.TryGetValue(((int)opclient_t.SMSG_SOCIAL_DATA).ToString(), out var handlers) || handlers.Count == 0)
            {
                Message.Init();
            }
            GUIRoot.Init();
            State.ChangeState(GameState.ss_login);
            // Points the client at this test's server.
            self.host = Servers.GameServer.Host;
            self.port = server.Port;
            // Follows the player's own path; waiting for LoadPanel to go as well as HallPanel to
            // show means the hall is fully entered.
            GUIRoot.guis["StartPanel"].transform.Find("username").GetComponent<UIInput>().Type(name);
            Click("StartPanel", "login_btn");
            Until(() => GUIRoot.HasGUI("HallPanel") && !GUIRoot.HasGUI("LoadPanel"));
        }

        /// <summary>The hall's friend button: the friend list from the server.</summary>
        private static void OpenFriends()
        {
            // MaskPanel going away means the friend list has arrived from the server.
            Click("HallPanel", "Anchor_left/left_panel/friend_btn");
            Until(() => GUIRoot.HasGUI("FriendPanel") && !GUIRoot.HasGUI("MaskPanel"));
        }

        private static string[] Friends()
        {
            // Gives one name per row of social_view, in row order; the black list fills the same
            // view, so the black-list test reads it with this too.
            return Find("FriendPanel", "social_view").Cast<Transform>().Select(row => row.Find("name").GetComponent<UILabel>().text).ToArray();
        }

        /// <summary>The other player asks, the player accepts in FriendPanel's request list.</summary>
        private static void Befriend(OtherPlayer other)
        {
            // Counting from the current apply_num lets Befriend work when another request is
            // already pending, as carol's is in the refusal test.
            int before = self.apply_num;
            other.Send(opclient_t.CMSG_SOCIAL_APPLY, new cmsg_social_apply { target_guid = self.player.guid, verify = "hi" });
            Until(() => self.apply_num > before);
            // The tip on the friend button marks a pending request.
            Assert.True(Find("HallPanel", "Anchor_left/left_panel/friend_btn/tip").gameObject.activeSelf);
            OpenFriends();
            Click("FriendPanel", "friend_panel/apply_btn");
            // Request rows are named by the asker's guid.
            Until(() => Find("FriendPanel", "apply_panel/apply_view/" + other.guid) != null);
            Click("FriendPanel", "apply_panel/apply_view/" + other.guid + "/ok");
            // The list ends with one friend, so Befriend expects the player to have had no friends
            // before it.
            Until(() => Friends().Length == 1);
        }

        [Fact]
        public void APlayerFoundByIdGetsTheRequestAndWhenItAcceptsBothListsShowTheFriend()
        {
            using OtherPlayer brian = new OtherPlayer(server.Port, "brian");
            LogIn("alice");
            OpenFriends();
            Assert.Equal("You have no friends yet. Search a player to add one.", Text("FriendPanel", "empty_panel/tip/Label"));

            Click("FriendPanel", "friend_panel/search_btn");
            Find("FriendPanel", "search_panel/search_input").GetComponent<UIInput>().Type("bob");
            Click("FriendPanel", "search_panel/search_begin");
            // "bob" has three characters, below the four the search accepts, so it is refused with
            // a message.
            Assert.Equal("A name or id has 4 to 24 characters.", Text("MessagePanel", "Anchor_top/baseboard/des"));
            Find("FriendPanel", "search_panel/search_input").GetComponent<UIInput>().Type(brian.guid.ToString());
            Click("FriendPanel", "search_panel/search_begin");
            Until(() => Find("FriendPanel", "search_panel/search_view").childCount == 1);
            Transform row = Find("FriendPanel", "search_panel/search_view").GetChild(0);
            Assert.Equal("brian", row.Find("name").GetComponent<UILabel>().text);
            // The row's child named by brian's guid opens NoticePanel's request dialog; its ok
            // sends the request with the default greeting checked below.
            UIEventListener.Get(row.Find(brian.guid.ToString()).gameObject).Click();
            Click("NoticePanel", "verify_panel/ok");

            // brian is told that one request is waiting.
            Assert.Equal(1, brian.Receive<smsg_social_apply>(opclient_t.SMSG_SOCIAL_APPLY_RECEIVE).num);
            Until(() => Text("MessagePanel", "Anchor_top/baseboard/des") == "Friend request sent.");
            // Type 1 asks for the pending requests, and Assert.Single holds that alice's is the
            // only one.
            brian.Send(opclient_t.CMSG_SOCIAL_LOOK, new cmsg_social_look { type = 1 });
            social_t request = Assert.Single(brian.Receive<smsg_social_look>(opclient_t.SMSG_SOCAIL_LOOK).socials);
            Assert.Equal("Hello, let's be friends!", request.verify);
            brian.Send(opclient_t.CMSG_SOCIAL_ADD, new cmsg_social_add { target_guid = request.target_guid, agree = true });

            // Accepting sends brian alice's entry, and alice's list, the Online state and
            // friend_guids follow on her side.
            Assert.Equal("alice", brian.Receive<smsg_social_add>(opclient_t.SMSG_SOCIAL_ADD).social.name);
            Until(() => Friends().Length == 1);
            Assert.Equal(new[] { "brian" }, Friends());
            Assert.Equal("Online", Text("FriendPanel", "social_view/" + brian.guid + "/state"));
            Assert.Contains(brian.guid, self.friend_guids);
        }

        [Fact]
        public void ARequestIsAcceptedOrRefusedInTheRequestListAndARefusedOneMakesNoFriend()
        {
            using OtherPlayer brian = new OtherPlayer(server.Port, "brian");
            using OtherPlayer carol = new OtherPlayer(server.Port, "carol");
            LogIn("alice");
            // carol asks before brian, so Befriend counts up from an apply_num of 1 and both rows
            // are in the request list.
            carol.Send(opclient_t.CMSG_SOCIAL_APPLY, new cmsg_social_apply { target_guid = self.player.guid, verify = "me too" });
            Until(() => self.apply_num == 1);
            Befriend(brian);
            // brian's accepted request comes back with alice's guid as the new friend's target.
            Assert.Equal(self.player.guid, brian.Receive<smsg_social_add>(opclient_t.SMSG_SOCIAL_ADD).social.target_guid);

            // carol's own greeting is shown under her row.
            Assert.Equal("Says: me too", Text("FriendPanel", "apply_panel/apply_view/" + carol.guid + "/verify"));
            Click("FriendPanel", "apply_panel/apply_view/" + carol.guid + "/no");
            Until(() => Find("FriendPanel", "apply_panel/apply_view/" + carol.guid + "/tip").gameObject.activeSelf);
            // The tip's text starts with a bracketed colour tag before the word.
            Assert.Equal("[f01c1c]Refused", Text("FriendPanel", "apply_panel/apply_view/" + carol.guid + "/tip"));
            // Both requests have been answered, so none is pending.
            Assert.Equal(0, self.apply_num);
            Assert.Equal(new[] { "brian" }, Friends());
            Assert.DoesNotContain(carol.guid, self.friend_guids);
        }

        [Fact]
        public void ADeletedFriendLeavesBothListsAndABlackListedPlayerCannotAskAgain()
        {
            using OtherPlayer brian = new OtherPlayer(server.Port, "brian");
            LogIn("alice");
            Befriend(brian);
            Click("FriendPanel", "social_view/" + brian.guid);
            // friend_del acts on the friend row clicked above and asks for confirmation in
            // SelectPanel.
            Click("FriendPanel", "friend_panel/friend_del");
            Assert.Equal("Delete brian from your friends?", Text("SelectPanel", "des"));
            Click("SelectPanel", "double_panel/yes");
            // brian is told of the deletion with alice's guid.
            Assert.Equal(self.player.guid, brian.Receive<smsg_social_delete>(opclient_t.SMSG_SOCIAL_DELETE).target_guid);
            Until(() => Friends().Length == 0);
            Assert.Empty(self.friend_guids);

            // brian's profile from his avatar in the search list, then ZonePanel's black-list button
            Click("FriendPanel", "friend_panel/search_btn");
            Find("FriendPanel", "search_panel/search_input").GetComponent<UIInput>().Type("brian");
            Click("FriendPanel", "search_panel/search_begin");
            Until(() => Find("FriendPanel", "search_panel/search_view").childCount == 1);
            // The object named by brian's guid under an avatar_res parent is his avatar, which
            // opens ZonePanel, rather than the row's request button used in the first test.
            UIEventListener.Get(Find("FriendPanel", "search_panel/search_view").GetComponentsInChildren<Transform>().First(t => t.name == brian.guid.ToString() && t.parent.name.StartsWith("avatar_res")).gameObject).Click();
            Until(() => GUIRoot.HasGUI("ZonePanel") && !GUIRoot.HasGUI("MaskPanel"));
            Assert.Equal("brian", Text("ZonePanel", "home_panel/data_panel/name"));
            Click("ZonePanel", "home_panel/other_panel/black_btn");
            Until(() => self.black_guids.Contains(brian.guid));
            Assert.Equal("brian is on your black list.", Text("MessagePanel", "Anchor_top/baseboard/des"));

            Click("BackPanel", "Anchor_top_left/top_left_panel/back_btn");
            // Back from ZonePanel returns to the FriendPanel that stayed open.
            Until(() => GUIRoot.guis["FriendPanel"].activeSelf && !GUIRoot.HasGUI("ZonePanel"));
            // The black list fills the same social_view, so Friends now lists blocked players.
            Click("FriendPanel", "left_panel/black_btn");
            Until(() => Friends().Length == 1);
            Assert.Equal(new[] { "brian" }, Friends());
            brian.Send(opclient_t.CMSG_SOCIAL_APPLY, new cmsg_social_apply { target_guid = self.player.guid });
            // A request from a player on the black list gets an error back with the ERROR_TEXT
            // code.
            Assert.Equal((int)opclient_t.ERROR_TEXT, brian.Receive<smsg_error>(opclient_t.SMSG_ERROR).code);
        }

        [Fact]
        public void WorldChatFromChatPanelReachesEveryPlayerAndTheHallShowsChatAndSystemMessages()
        {
            // alice logs in before brian connects, so his entering arrives in her hall chat as a
            // system message, its only row.
            LogIn("alice");
            using OtherPlayer brian = new OtherPlayer(server.Port, "brian");
            Until(() => Find("HallPanel", "Anchor_bottom_left/chat_panel/chat_view").childCount == 1);
            Transform system = Find("HallPanel", "Anchor_bottom_left/chat_panel/chat_view").GetChild(0);
            Assert.Equal("brian has entered the game.", system.Find("name").GetComponent<UILabel>().text);

            Click("HallPanel", "Anchor_bottom_left/chat_panel/chat_btn");
            // Sending with an empty input is refused with a message.
            Click("ChatPanel", "send_btn");
            Assert.Equal("Type a message first.", Text("MessagePanel", "Anchor_top/baseboard/des"));
            Find("ChatPanel", "chat_input").GetComponent<UIInput>().Type("hello all");
            Click("ChatPanel", "send_btn");

            smsg_chat chat = brian.Receive<smsg_chat>(opclient_t.SMSG_CHAT);
            Assert.Equal(("alice", "hello all"), (chat.player_name, chat.text));
            // ChatPanel's content joins the system message and each chat line with newlines, the
            // player's own lines included.
            Until(() => Text("ChatPanel", "content") == "brian has entered the game.\nalice: hello all");
            brian.Send(opclient_t.CMSG_CHAT, new cmsg_chat { text = "hi alice" });
            Until(() => Text("ChatPanel", "content") == "brian has entered the game.\nalice: hello all\nbrian: hi alice");
            // The third row comes after the system message and alice's line; its name label ends
            // with a colon.
            Transform last = Find("HallPanel", "Anchor_bottom_left/chat_panel/chat_view").GetChild(2);
            Assert.Equal(("brian:", "hi alice"), (last.Find("name").GetComponent<UILabel>().text, last.Find("text").GetComponent<UILabel>().text));

            // the server's notices roll across the top one after the other, each for ten seconds
            foreach (string text in new[] { "first notice", "second notice" })
            {
                // Notices are fed straight into Message.OnNetMessage as serialized smsg_gonggao
                // packets, without going through the server.
                MemoryStream ms = new MemoryStream();
                ProtoBuf.Serializer.Serialize(ms, new smsg_gonggao { text = text });
                Message.OnNetMessage(new s_net_message((int)opclient_t.SMSG_GONGGAO, ms.ToArray()));
            }
            Transform roll = Find("NoticePanel", "Anchor_top/notice_view");
            // Only one notice rolls at a time; the second waits its turn.
            Player.RunUntil(() => roll.childCount == 1);
            Assert.Equal("first notice", roll.GetChild(0).Find("text").GetComponent<UILabel>().text);
            // Written as 60 * 13, which is thirteen seconds' worth at 60 frames a second and
            // outlasts the first notice's ten; afterwards only the second is left.
            Player.Frames(60 * 13);
            Assert.Equal(new[] { "second notice" }, roll.Cast<Transform>().Select(t => t.Find("text").GetComponent<UILabel>().text));
        }

        [Fact]
        public void TheHallShownAgainAfterAPanelShowsTheKeptChatAndSystemMessages()
        {
            LogIn("alice");
            using OtherPlayer brian = new OtherPlayer(server.Port, "brian");
            // brian's chat adds a second row after his entering message.
            brian.Send(opclient_t.CMSG_CHAT, new cmsg_chat { text = "hi alice" });
            Until(() => Find("HallPanel", "Anchor_bottom_left/chat_panel/chat_view").childCount == 2);
            // The shop hides the hall; going back shows it again, and the view must show the kept
            // messages.
            Click("HallPanel", "Anchor_bottom_right/right_bottom_panel/shop_btn");
            Click("BackPanel", "Anchor_top_left/top_left_panel/back_btn");
            Until(() => GUIRoot.HasGUI("HallPanel"));
            Transform view = Find("HallPanel", "Anchor_bottom_left/chat_panel/chat_view");
            // The rows keep their order, and a chat row's name label carries the colon.
            Assert.Equal(new[] { "brian has entered the game.", "brian:" }, view.Cast<Transform>().Select(t => t.Find("name").GetComponent<UILabel>().text).ToArray());
        }

        [Fact]
        public void PrivateChatWithAFriendShowsBothSidesOfTheTalk()
        {
            using OtherPlayer brian = new OtherPlayer(server.Port, "brian");
            LogIn("alice");
            Befriend(brian);
            // Clicking a friend's row opens the private chat panel with that friend.
            Click("FriendPanel", "social_view/" + brian.guid);
            Assert.True(Find("FriendPanel", "chat_panel").gameObject.activeSelf);
            Find("FriendPanel", "chat_panel/chat_input").GetComponent<UIInput>().Type("hi brian");
            Click("FriendPanel", "chat_panel/send_btn");

            // Private chat arrives under SMSG_SOCIAL_CHAT but with an smsg_chat body.
            smsg_chat chat = brian.Receive<smsg_chat>(opclient_t.SMSG_SOCIAL_CHAT);
            Assert.Equal(("alice", "hi brian"), (chat.player_name, chat.text));
            brian.Send(opclient_t.CMSG_SOCIAL_CHAT, new cmsg_social_chat { target_guid = self.player.guid, text = "hi alice" });
            Transform view = Find("FriendPanel", "chat_panel/chat_view");
            Until(() => view.childCount == 2);
            // The player's own lines use the self prefab and the friend's lines the other, in the
            // order they were sent.
            Assert.Equal(new[] { "chat_msg_self_res(Clone)", "chat_msg_other_res(Clone)" }, view.Cast<Transform>().Select(t => t.name).ToArray());
            Assert.Equal(new[] { "hi brian", "hi alice" }, view.Cast<Transform>().Select(t => t.Find("text").GetComponent<UILabel>().text).ToArray());
        }
    }
}
