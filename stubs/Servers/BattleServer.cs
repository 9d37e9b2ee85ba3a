// Stand-in for SHOOTER's battle server: the UDP link BattleTcp opens (each datagram starts with a kind byte, as NetManager
// sends it: connect, data with the client's 8-byte framing, disconnect) and the TCP state link of BattleStateTcp. The battle
// itself is not played here: each link is accepted and, a short time later (Duration), the battle ends and the server closes it.
// The game server opens a room for each matched team: the links join the open rooms in the order they come, and a room's battle
// ends for all its links at once, when the game server is told (it sends the players their results).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace Servers
{
    public sealed class BattleServer : IDisposable
    {
        private const byte UdpConnect = 1;
        private const byte UdpDisconnect = 3;

        private readonly UdpClient udp = new UdpClient(new IPEndPoint(IPAddress.Parse(GameServer.Host), 0));
        private readonly TcpListener tcp = new TcpListener(IPAddress.Parse(GameServer.Host), 0);
        private readonly HashSet<IPEndPoint> peers = new HashSet<IPEndPoint>();
        private readonly List<Room> rooms = new List<Room>();

        private sealed class Room
        {
            public int size;
            public Action end;
            public List<IPEndPoint> peers = new List<IPEndPoint>();
        }

        /// <summary>How long a battle lasts, from the link's start until the server closes it.</summary>
        public TimeSpan Duration = TimeSpan.FromSeconds(5);

        public int UdpPort { get; private set; }

        public int TcpPort { get; private set; }

        public void Start()
        {
            tcp.Start();
            UdpPort = ((IPEndPoint)udp.Client.LocalEndPoint).Port;
            TcpPort = ((IPEndPoint)tcp.LocalEndpoint).Port;
            Task.Run(ReceiveUdp);
            Task.Run(AcceptTcp);
        }

        public void Dispose()
        {
            tcp.Stop();
            udp.Close();
        }

        private async Task ReceiveUdp()
        {
            while (true)
            {
                UdpReceiveResult datagram;
                try
                {
                    datagram = await udp.ReceiveAsync();
                }
                catch (ObjectDisposedException)
                {
                    return;
                }
                catch (SocketException)
                {
                    continue; // a peer that is gone (ICMP port unreachable)
                }
                IPEndPoint peer = datagram.RemoteEndPoint;
                if (datagram.Buffer.Length == 0)
                {
                    continue;
                }
                if (datagram.Buffer[0] == UdpConnect)
                {
                    lock (peers)
                    {
                        peers.Add(peer);
                        rooms.Find(r => r.peers.Count < r.size)?.peers.Add(peer);
                    }
                    Console.WriteLine($"battle server: {peer} joins");
                    await udp.SendAsync(new byte[] { UdpConnect }, 1, peer);
                    _ = EndBattle(peer, Duration);
                }
                else if (datagram.Buffer[0] == UdpDisconnect)
                {
                    lock (peers)
                    {
                        peers.Remove(peer);
                    }
                }
            }
        }

        /// <summary>A room for a matched team of `size` players; `end` runs when its battle ends.</summary>
        public void Open(int size, Action end)
        {
            lock (peers)
            {
                rooms.Add(new Room { size = size, end = end });
            }
        }

        /// <summary>Ends every battle now, as Duration does when it has passed.</summary>
        public void End()
        {
            lock (peers)
            {
                foreach (IPEndPoint peer in peers.ToList())
                {
                    _ = EndBattle(peer, TimeSpan.Zero);
                }
            }
        }

        private async Task EndBattle(IPEndPoint peer, TimeSpan after)
        {
            await Task.Delay(after);
            Room room;
            lock (peers)
            {
                if (!peers.Contains(peer))
                {
                    return;
                }
                room = rooms.Find(r => r.peers.Contains(peer)) ?? new Room { peers = { peer } };
                rooms.Remove(room);
                room.peers.ForEach(p => peers.Remove(p));
            }
            Console.WriteLine($"battle server: the battle of {string.Join(", ", room.peers)} is over");
            room.end?.Invoke();
            foreach (IPEndPoint ended in room.peers)
            {
                try
                {
                    await udp.SendAsync(new byte[] { UdpDisconnect }, 1, ended);
                }
                catch (Exception)
                {
                }
            }
        }

        private async Task AcceptTcp()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = await tcp.AcceptTcpClientAsync();
                }
                catch (Exception)
                {
                    return;
                }
                _ = Task.Delay(Duration).ContinueWith(_ => client.Close());
            }
        }
    }
}
