// Stand-in for SHOOTER's connect server and its gate/game server: one TCP listener on 127.0.0.1 speaking the client's framing
// (8-byte little-endian header: compressed flag, 0, opcode uint16, body length int32; zlib bodies from 1024 bytes) and its
// protobuf-net messages (opclient_t, protocol.login, protocol.game, landaren). The connect server names this same listener as
// the gate. Login, player data, heartbeat and relogin here; players are kept in memory, one per user name. Each panel group's
// requests are handled in a file of its own (GameServer.<Group>.cs): a method named after the CMSG opcode, (Session, byte[] body).
using System;
using System.Buffers.Binary;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using landaren;
using protocol.game;
using protocol.login;

namespace Servers
{
    public sealed partial class GameServer : IDisposable
    {
        public const string Host = "127.0.0.1";
        /// <summary>The role every new player gets (a t_role id of the client's config).</summary>
        public const int FirstRole = 1001;
        /// <summary>The avatar every new player wears (a t_avatar id); the avatars of the first role are owned, as the client counts them.</summary>
        public const int FirstAvatar = 1001;
        private const int CompressSize = 1024;

        private sealed partial class Account
        {
            public acc_t acc;
            public string code;
            public player_t player;
            public List<role_t> roles = new List<role_t>();
        }

        private sealed partial class Session
        {
            public TcpClient client;
            public NetworkStream stream;
            public Account account;
        }

        private readonly TcpListener listener;
        private readonly Dictionary<string, Account> accounts = new Dictionary<string, Account>();
        private readonly ConcurrentDictionary<Session, bool> sessions = new ConcurrentDictionary<Session, bool>();
        private ulong nextGuid = 10000;
        private int beats;

        public GameServer(int port)
        {
            listener = new TcpListener(IPAddress.Parse(Host), port);
        }

        public int Port => ((IPEndPoint)listener.LocalEndpoint).Port;

        /// <summary>CMSG_BEAT packets received so far.</summary>
        public int Beats => beats;

        public void Start()
        {
            listener.Start();
            Task.Run(Accept);
        }

        /// <summary>Closes every open connection (the players stay).</summary>
        public void DropAll()
        {
            foreach (Session session in sessions.Keys)
            {
                session.client.Close();
            }
        }

        public void Dispose()
        {
            listener.Stop();
            DropAll();
        }

        private async Task Accept()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = await listener.AcceptTcpClientAsync();
                }
                catch (Exception)
                {
                    return;
                }
                Session session = new Session { client = client, stream = client.GetStream() };
                sessions[session] = true;
                _ = Task.Run(() => Serve(session));
            }
        }

        private async Task Serve(Session session)
        {
            byte[] head = new byte[8];
            try
            {
                while (await session.stream.ReadAtLeastAsync(head, 8, false) == 8)
                {
                    int opcode = BinaryPrimitives.ReadUInt16LittleEndian(head.AsSpan(2));
                    byte[] body = new byte[BinaryPrimitives.ReadInt32LittleEndian(head.AsSpan(4))];
                    await session.stream.ReadExactlyAsync(body);
                    if (head[0] != 0)
                    {
                        using ZLibStream z = new ZLibStream(new MemoryStream(body), CompressionMode.Decompress);
                        using MemoryStream plain = new MemoryStream();
                        z.CopyTo(plain);
                        body = plain.ToArray();
                    }
                    Handle(session, (opclient_t)opcode, body);
                }
            }
            catch (Exception ex)
            {
                if (!(ex is IOException || ex is ObjectDisposedException))
                {
                    Console.WriteLine($"game server: {ex.Message}");
                }
            }
            sessions.TryRemove(session, out _);
            session.client.Close();
            SocialOut(session);
        }

        private void Handle(Session session, opclient_t opcode, byte[] body)
        {
            switch (opcode)
            {
                case opclient_t.CMSG_REQUEST_GATE:
                    Send(session, opclient_t.SMSG_REQUEST_GATE, new smsg_request_gate { ip = Host, port = Port });
                    break;
                case opclient_t.CMSG_LOGIN:
                    Login(session, Read<cmsg_login>(body));
                    break;
                case opclient_t.CMSG_LOGIN_PLAYER:
                    if (session.account == null)
                    {
                        Send(session, opclient_t.SMSG_ERROR, new smsg_error { code = (int)opclient_t.ERROR_LOGIN, text = "not logged in" });
                    }
                    else
                    {
                        SendPlayer(session);
                    }
                    break;
                case opclient_t.CMSG_RELOGIN_PLAYER:
                    Relogin(session, Read<cmsg_relogin_player>(body));
                    break;
                case opclient_t.CMSG_BEAT:
                    Interlocked.Increment(ref beats);
                    break;
                default:
                    System.Reflection.MethodInfo handler = typeof(GameServer).GetMethod(opcode.ToString(), System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
                    if (handler == null)
                    {
                        Console.WriteLine($"game server: no handler for {opcode} ({(int)opcode})");
                    }
                    else
                    {
                        handler.Invoke(this, new object[] { session, body });
                    }
                    break;
            }
        }

        private void Login(Session session, cmsg_login msg)
        {
            if (string.IsNullOrWhiteSpace(msg.username))
            {
                Send(session, opclient_t.SMSG_ERROR, new smsg_error { code = (int)opclient_t.ERROR_LOGIN, text = "user name is required" });
                return;
            }
            Account account;
            lock (accounts)
            {
                if (!accounts.TryGetValue(msg.username, out account))
                {
                    accounts[msg.username] = account = NewAccount(msg.username);
                }
                account.code = Guid.NewGuid().ToString("N");
            }
            session.account = account;
            Console.WriteLine($"game server: login {(msg.username.Length > 40 ? msg.username.Substring(0, 40) + "..." : msg.username)} ({msg.pt}) guid {account.acc.guid}");
            Send(session, opclient_t.SMSG_LOGIN, new smsg_login { code = account.code, acc = account.acc });
        }

        private void Relogin(Session session, cmsg_relogin_player msg)
        {
            lock (accounts)
            {
                foreach (Account account in accounts.Values)
                {
                    if (account.acc.guid == msg.guid && account.code == msg.code)
                    {
                        session.account = account;
                    }
                }
            }
            if (session.account == null)
            {
                Send(session, opclient_t.SMSG_ERROR, new smsg_error { code = (int)opclient_t.ERROR_RECONNECT, text = "log in again" });
                return;
            }
            SendPlayer(session);
        }

        private Account NewAccount(string name)
        {
            ulong guid = ++nextGuid;
            ulong now = (ulong)DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
            player_t player = new player_t { guid = guid, serverid = 1, name = name, level = 1, gold = 1000, jewel = 100, amcp = 1000, is_guide = 0, birth_time = now, last_login_time = now };
            player.fashion_on.AddRange(new[] { 0, 0, 0, 0 });
            player.avatar.AddRange(Table<t_avatar>("t_avatar").FindAll(a => a.role_id == FirstRole).ConvertAll(a => a.id));
            player.avatar_on = FirstAvatar;
            player.toukuang.Add(player.toukuang_on);
            player.box_ids.AddRange(new[] { FirstChest, 0, 0, 0 });
            ShopNewPlayer(player);
            Account account = new Account { acc = new acc_t { guid = guid, userid = name }, player = player };
            player.role_on = ShopNewRole(account, FirstRole).guid;
            return account;
        }

        private void SendPlayer(Session session)
        {
            smsg_login_player msg = new smsg_login_player
            {
                player = session.account.player,
                post_num = PostNum(session.account),
                server_time = (ulong)DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(),
            };
            msg.roles.AddRange(session.account.roles);
            msg.battle_his.AddRange(session.account.battles);
            Send(session, opclient_t.SMSG_LOGIN_PLAYER, msg);
            SocialIn(session);
        }

        partial void SocialIn(Session session);

        partial void SocialOut(Session session);

        /// <summary>The rows of a SHOOTER config table (003_Assets/Bundles/main/shooter/config/NAME.json), as the client's row class.</summary>
        private static List<T> Table<T>(string name)
        {
            string path = Path.Combine(Program.RepoRoot(), "003_Assets", "Bundles", "main", "shooter", "config", name + ".json");
            return Newtonsoft.Json.JsonConvert.DeserializeObject<List<T>>(File.ReadAllText(path));
        }

        /// <summary>The epoch milliseconds the client's times are in.</summary>
        private static ulong Now => (ulong)DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();

        /// <summary>A refused request: SMSG_ERROR with the code Message reads.</summary>
        private static void SendError(Session session, opclient_t code)
        {
            Send(session, opclient_t.SMSG_ERROR, new smsg_error { code = (int)code, text = code.ToString() });
        }

        private static T Read<T>(byte[] body)
        {
            using MemoryStream ms = new MemoryStream(body);
            return ProtoBuf.Serializer.Deserialize<T>(ms);
        }

        private static void Send<T>(Session session, opclient_t opcode, T msg)
        {
            using MemoryStream ms = new MemoryStream();
            ProtoBuf.Serializer.Serialize(ms, msg);
            byte[] body = ms.ToArray();
            bool compress = body.Length >= CompressSize;
            if (compress)
            {
                using MemoryStream packed = new MemoryStream();
                using (ZLibStream z = new ZLibStream(packed, CompressionLevel.Optimal, true))
                {
                    z.Write(body, 0, body.Length);
                }
                body = packed.ToArray();
            }
            byte[] packet = new byte[8 + body.Length];
            packet[0] = (byte)(compress ? 1 : 0);
            BinaryPrimitives.WriteUInt16LittleEndian(packet.AsSpan(2), (ushort)opcode);
            BinaryPrimitives.WriteInt32LittleEndian(packet.AsSpan(4), body.Length);
            body.CopyTo(packet, 8);
            lock (session)
            {
                session.stream.Write(packet, 0, packet.Length);
            }
        }
    }
}
