/*
 * Drives the client's own network code against a test game server started in-process for each test
 * instance. The constructor points `self.host`/`self.port` at that server and registers three
 * handlers. `SMSG_LOGIN` goes to LoginPanel's real handler, so the client makes its own way from
 * the connect server to the game server, while `OnPlayer` and `OnError` only record what arrives.
 * `LogIn` pumps frames until one of the two lists fills, and the tests assert on whichever did.
 * `Dispose` unregisters the same delegates, closes both connections and the server, and clears the
 * player data and saved name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using protocol.game;
using SHOOTER;
using SHOOTER.Framework;
using UnityEngine;
using Xunit;

namespace Program.Tests
{
    /// <summary>SHOOTER's network through its own classes (ConnectTcp, GameTcp, NetManager, Message) against the game server stand-in, in-process on a free port.</summary>
    public class ShooterNetTests : IDisposable
    {
        /// <summary>
        /// Port 0 is passed, and the real port is read back from server.Port in the constructor.
        /// </summary>
        private readonly Servers.GameServer server = Servers.Program.StartGame(0);
        private readonly List<s_net_message> players = new List<s_net_message>();
        private readonly List<smsg_error> errors = new List<smsg_error>();

        public ShooterNetTests()
        {
            self.host = Servers.GameServer.Host;
            self.port = server.Port;
            State.cur_state = GameState.ss_login;
            // Message is used through static members, so these registrations outlive the instance
            // unless Dispose removes these exact delegates.
            Message.register_net_handle(opclient_t.SMSG_LOGIN, LoginPanel.Instance.SMSG_LOGIN);
            Message.register_net_handle(opclient_t.SMSG_LOGIN_PLAYER, OnPlayer);
            Message.register_net_handle(opclient_t.SMSG_ERROR, OnError);
        }

        public void Dispose()
        {
            Message.remove_net_handle(opclient_t.SMSG_LOGIN, LoginPanel.Instance.SMSG_LOGIN);
            Message.remove_net_handle(opclient_t.SMSG_LOGIN_PLAYER, OnPlayer);
            Message.remove_net_handle(opclient_t.SMSG_ERROR, OnError);
            ConnectTcp.Disconnect();
            GameTcp.Disconnect();
            server.Dispose();
            Player.Frames(2);
            State.cur_state = GameState.ss_none;
            // Clears what LogIn and the login left behind (player data and the saved user name),
            // so the next test starts from nothing.
            self.ClearData();
            PlayerPrefs.DeleteKey("username");
        }

        private void OnPlayer(s_net_message message)
        {
            players.Add(message);
        }

        private void OnError(s_net_message message)
        {
            // Errors are decoded as they arrive, so the tests compare `code` directly.
            errors.Add(ProtoBuf.Serializer.Deserialize<smsg_error>(new MemoryStream(message.buffer)));
        }

        private static landaren.player_t Read(s_net_message message)
        {
            return ProtoBuf.Serializer.Deserialize<smsg_login_player>(new MemoryStream(message.buffer)).player;
        }

        /// <summary>What StartPanel and LoginPanel do: the user name in PlayerPrefs, then the connect server.</summary>
        private void LogIn(string username)
        {
            PlayerPrefs.SetString("username", username);
            LoginPanel.Instance.OnConnect();
            // Waiting on either list keeps a refused login from hanging the test.
            Player.RunUntil(() => players.Count > 0 || errors.Count > 0);
        }

        [Fact]
        public void TheConnectServerNamesTheGateAndTheGameServerSendsThePlayer()
        {
            LogIn("net-test");
            // The connect connection is closed once the gate is known, and GameTcp ends on the
            // server's own port.
            Assert.False(LuaHelper.GetNetManager().Isconnect("ConnectTcp"));
            Assert.True(GameTcp.Isconnect());
            Assert.Equal(server.Port, GameTcp.port_);
            landaren.player_t player = Read(players[0]);
            Assert.Equal("net-test", player.name);
            Assert.Equal(1, player.level);
            Assert.Equal(player.guid.ToString(), self.guid);
            Assert.NotEqual("", self.game_code);
            smsg_login_player msg = ProtoBuf.Serializer.Deserialize<smsg_login_player>(new MemoryStream(players[0].buffer));
            // Exactly one role must match `role_on`, and it is template 1001.
            Assert.Equal(1001, Assert.Single(msg.roles, r => r.guid == player.role_on).template_id);
            Assert.True(player.fashion_on.Count >= 4);
            // server_time is in milliseconds and must fall within one minute either side of now.
            Assert.InRange((long)msg.server_time, DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() - 60000, DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() + 60000);

            // Pumps Message.Update five times, then waits until the server has counted exactly one
            // beat.
            for (int i = 0; i < 5; i++)
            {
                Message.Update();
            }
            Player.RunUntil(() => server.Beats == 1);
        }

        [Fact]
        public void AnEmptyUserNameGetsTheLoginError()
        {
            LogIn("");
            Assert.Empty(players);
            Assert.Equal((int)opclient_t.ERROR_LOGIN, errors[0].code);
            // game_code stays empty, so a failed login leaves none behind.
            Assert.Equal("", self.game_code);
        }

        [Fact]
        public void LongPacketsAreCompressedBothWays()
        {
            // A 3000-character name makes the login packets long enough to be compressed, and
            // getting it back intact shows decompression on the client side.
            string name = new string('n', 3000);
            LogIn(name);
            Assert.Equal(name, Read(players[0]).name);
            // 5000 zero bytes pack to under 1024 bytes with first byte 1, and the bytes after the
            // 8-byte header unpack (flag true) back to the same zeros.
            byte[] packet = NetManager.Pack(30101, new byte[5000]);
            Assert.Equal(1, packet[0]);
            Assert.True(packet.Length < 1024);
            Assert.Equal(new byte[5000], NetManager.Unpack(true, packet[8..]));
        }

        [Fact]
        public void InTheHallADroppedConnectionLogsInAgain()
        {
            LogIn("net-relogin");
            ulong guid = Read(players[0]).guid;
            // The hall state is what makes the client log in again after DropAll; in the login
            // state the test would time out.
            State.cur_state = GameState.ss_hall;
            server.DropAll();
            Player.RunUntil(() => players.Count == 2);
            Assert.Equal(guid, Read(players[1]).guid);
            Assert.True(GameTcp.Isconnect());
            // No awaited reply opcodes are left pending after the relogin.
            Assert.Empty(Message.cur_reopcode_);
        }

        [Fact]
        public void MessageDispatchesByOpcodeAndIgnoresAnUnknownOne()
        {
            // Opcode 39999 has no handler and is dropped, the second dispatch counts, and after
            // removal the third does not, so calls ends at 1. The handler ignores the message, so
            // a null buffer is fine.
            int calls = 0;
            Action<s_net_message> count = m => calls++;
            Message.register_net_handle(opclient_t.SMSG_BATTLE_END, count);
            Message.OnNetMessage(new s_net_message(39999, null));
            Message.OnNetMessage(new s_net_message((int)opclient_t.SMSG_BATTLE_END, null));
            Message.remove_net_handle(opclient_t.SMSG_BATTLE_END, count);
            Message.OnNetMessage(new s_net_message((int)opclient_t.SMSG_BATTLE_END, null));
            Assert.Equal(1, calls);
        }
    }
}
