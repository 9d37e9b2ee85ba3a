/*
 * Exercises Client.Network's TCP, WebSocket and KCP channels against in-process echo peers, plus a
 * game-level NetworkComponent built on the same channels. Each peer helper starts a server on a
 * free loopback port and registers a stopper in peers, which Dispose runs after every test or
 * earlier when a test needs the peer gone. A Recorder handler turns every channel callback into a
 * string, so tests assert the exact sequence of actives, receives, exceptions and inactives. Tests
 * connect through Connected, which pumps frames until the connect task finishes and the handler
 * has heard something, then drive traffic with Player.RunUntil.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using ElsaFen;
using ElsaFen.Game;
using ElsaFen.Transport.Common;
using ElsaFen.Transport.TCP;
using ElsaFen.Transport.UDP;
using WebSocketSharp.Server;
using Xunit;

namespace Program.Tests
{
    /// <summary>A caller's serializer: a string behind its UTF-8 length.</summary>
    public class TextSerialized : INetworkSerialized
    {
        /// <summary>
        /// Frames a string as a little-endian int32 byte count followed by its UTF-8 bytes; "wörld"
        /// has five characters but six bytes, so its frame is 4 + 6 = 10 bytes.
        /// </summary>
        public ByteBuf Serialized(object message)
        {
            byte[] text = Encoding.UTF8.GetBytes((string)message);
            ByteBuf buffer = new ByteBuf(4 + text.Length);
            buffer.WriteIntLE(text.Length);
            buffer.WriteBytes(text, 0, text.Length);
            return buffer;
        }

        /// <summary>
        /// Reads the count, copies exactly that many bytes out of the incoming buffer and decodes
        /// them as UTF-8.
        /// </summary>
        public object Deserialized(ByteBuf buffer)
        {
            int length = buffer.ReadIntLE();
            ByteBuf text = new ByteBuf(length);
            text.WriteBytes(buffer, length);
            return Encoding.UTF8.GetString(text.GetRaw(), 0, length);
        }
    }

    /// <summary>Client.Network's channels (TCP, WebSocket, KCP) against echo peers in the test: plain peers that send back what they receive.</summary>
    public class NetworkTests : IDisposable
    {
        private const string Host = "127.0.0.1";
        private readonly List<IDisposable> peers = new List<IDisposable>();

        /// <summary>
        /// Stops every peer and clears the list, so a second call after a test that already ran it
        /// does nothing; the two frames let the channels react before the next test.
        /// </summary>
        public void Dispose()
        {
            foreach (IDisposable peer in peers)
            {
                peer.Dispose();
            }
            peers.Clear();
            Player.Frames(2);
        }

        /// <summary>What the channel told its handler, in order, on the main thread.</summary>
        private sealed class Recorder : IChannelHandler
        {
            public readonly List<string> events = new List<string>();

            public void HandleActived(IChannel channel) => events.Add("actived");
            public void HandleInactived(IChannel channel) => events.Add("inactived");
            /// <summary>
            /// Exceptions are recorded by type name only, which is what the assertions compare
            /// against.
            /// </summary>
            public void HandleException(IChannel channel, Exception ex) => events.Add(ex.GetType().Name);
            public void HandleReceive(IChannel channel, object message) => events.Add("received " + message);
            public void Dispose() => events.Add("disposed");
        }

        private sealed class Peer : IDisposable
        {
            public Action stop;
            public void Dispose() => stop();
        }

        /// <summary>A TCP echo peer; it writes each answer in two parts (its first byte, then the rest) so that the client
        /// gets a message in pieces.</summary>
        private int TcpEcho()
        {
            TcpListener listener = new TcpListener(IPAddress.Parse(Host), 0);
            listener.Start();
            List<TcpClient> clients = new List<TcpClient>();
            // The stopper closes the listener and every accepted client; the lock is needed
            // because clients are added from the accept task.
            peers.Add(new Peer { stop = () => { listener.Stop(); lock (clients) clients.ForEach(c => c.Close()); } });
            Task.Run(async () =>
            {
                while (true)
                {
                    TcpClient client = await listener.AcceptTcpClientAsync();
                    client.NoDelay = true;
                    lock (clients) clients.Add(client);
                    _ = Task.Run(async () =>
                    {
                        NetworkStream stream = client.GetStream();
                        byte[] buffer = new byte[4096];
                        int read;
                        while ((read = await stream.ReadAsync(buffer)) > 0)
                        {
                            // The first byte goes out alone and the rest 30 milliseconds later, so
                            // the client must reassemble a frame that arrives in two reads.
                            await stream.WriteAsync(buffer.AsMemory(0, 1));
                            await Task.Delay(30);
                            await stream.WriteAsync(buffer.AsMemory(1, read - 1));
                        }
                    });
                }
            });
            return ((IPEndPoint)listener.LocalEndpoint).Port;
        }

        private sealed class Echo : WebSocketBehavior
        {
            protected override void OnMessage(WebSocketSharp.MessageEventArgs e) => Send(e.RawData);
        }

        private string WebSocketEcho()
        {
            int port = Player.FreePort();
            WebSocketServer server = new WebSocketServer(IPAddress.Parse(Host), port);
            server.AddWebSocketService<Echo>("/echo");
            server.Start();
            peers.Add(new Peer { stop = () => server.Stop() });
            return $"ws://{Host}:{port}/echo";
        }

        /// <summary>A KCP echo peer over UDP with the project's Kcp (on a free port, or the one given).</summary>
        private int KcpEcho(int conv, int port = 0)
        {
            // Port 0 picks a free port; a fixed port lets a peer come up where a client is already
            // sending.
            UdpClient udp = new UdpClient(new IPEndPoint(IPAddress.Parse(Host), port));
            // A short receive timeout keeps the loop from blocking, so Update still runs when no
            // datagram arrives; the timeout exceptions are swallowed below.
            udp.Client.ReceiveTimeout = 10;
            IPEndPoint remote = null;
            // Replies go to whichever endpoint sent the latest datagram.
            Kcp kcp = new Kcp(conv, (buffer, user) => udp.Send(buffer.GetRaw(), buffer.ReadableBytes(), remote), null);
            kcp.NoDelay(1, 10, 2, 1);
            bool running = true;
            peers.Add(new Peer { stop = () => { running = false; udp.Close(); } });
            new Thread(() =>
            {
                while (running)
                {
                    try
                    {
                        IPEndPoint from = null;
                        byte[] data = udp.Receive(ref from);
                        remote = from;
                        kcp.Input(new ByteBuf(data));
                    }
                    catch (Exception)
                    {
                    }
                    int size;
                    // Drains every complete message KCP has reassembled and sends each one back
                    // unchanged.
                    while (running && (size = kcp.PeekSize()) > 0)
                    {
                        ByteBuf message = new ByteBuf(size);
                        kcp.Receive(message);
                        kcp.Send(message);
                    }
                    if (running)
                    {
                        kcp.Update(Environment.TickCount);
                    }
                }
            }) { IsBackground = true }.Start();
            return ((IPEndPoint)udp.Client.LocalEndPoint).Port;
        }

        /// <summary>
        /// Waits until the connect task is done and the handler has recorded at least one event,
        /// either actived or an exception, then returns the channel.
        /// </summary>
        private static T Connected<T>(Task<T> connecting, Recorder recorder)
        {
            Player.RunUntil(() => connecting.IsCompleted && recorder.events.Count > 0, 10, true);
            return connecting.Result;
        }

        /// <summary>Connect, two messages out and back, then CloseConnect: the handler sees each step; GetChannel finds the channel until then.</summary>
        private static void SendReceiveClose(string name, IChannel channel, Recorder recorder)
        {
            // Assumes the channel has just connected, so actived must be the only event so far.
            Assert.Equal("actived", recorder.events[0]);
            Assert.True(channel.IsConnected);
            Assert.Same(channel, Client.Network.GetChannel(name));
            channel.WriteAndFlush("hello");
            channel.WriteAndFlush("wörld");
            // Both echoes must arrive in send order and decode to the same text, including the
            // non-ASCII character.
            Player.RunUntil(() => recorder.events.Count >= 3, 10, true);
            Assert.Equal(new[] { "actived", "received hello", "received wörld" }, recorder.events);
            Task closing = Client.Network.CloseConnect(name);
            Player.RunUntil(() => closing.IsCompleted && recorder.events.Contains("inactived"), 10, true);
            // After CloseConnect completes the name no longer resolves and the channel reports
            // itself disconnected.
            Assert.Null(Client.Network.GetChannel(name));
            Assert.False(channel.IsConnected);
        }

        [Fact]
        public void TcpConnectsSendsReceivesAndCloses()
        {
            int port = TcpEcho();
            Recorder recorder = new Recorder();
            var channel = Connected(Client.Network.OnConnectTcpSocket<TextSerialized>("tcp", Host, (ushort)port, recorder), recorder);
            SendReceiveClose("tcp", channel, recorder);

            // a write before the connect fails by itself, and the writes after the connect go
            TCPChannel early = new TCPChannel(Host, (ushort)port, new TextSerialized());
            Assert.True(early.WriteAndFlush("early").IsFaulted);
            Recorder later = new Recorder();
            // The handler is attached before Connect so that it sees actived.
            early.AddOutput(later);
            early.Connect();
            Player.RunUntil(() => later.events.Contains("actived"), 10, true);
            early.WriteAndFlush("late");
            Player.RunUntil(() => later.events.Contains("received late"), 10, true);
            early.Close();
        }

        [Fact]
        public void WebSocketConnectsSendsReceivesAndCloses()
        {
            string url = WebSocketEcho();
            Recorder recorder = new Recorder();
            var channel = Connected(Client.Network.OnConnectWebSocket<TextSerialized>("ws", url, recorder), recorder);
            // The typed WriteAndFlush returns a task completed by the reply, and each of the two
            // requests gets its own echo.
            Task<string> first = channel.WriteAndFlush<string>("first"), second = channel.WriteAndFlush<string>("second");
            Player.RunUntil(() => first.IsCompleted && second.IsCompleted, 10, true);
            Assert.Equal(new[] { "first", "second" }, new[] { first.Result, second.Result }); // each request its own reply
            SendReceiveClose("ws", channel, recorder);
        }

        [Fact]
        public void KcpConnectsSendsReceivesAndCloses()
        {
            // The conversation id passed to the peer must match the one the channel uses.
            int port = KcpEcho(7);
            Recorder recorder = new Recorder();
            var channel = Connected(Client.Network.OnConnectKcpSocket<TextSerialized>("kcp", 7, Host, (ushort)port, recorder), recorder);
            SendReceiveClose("kcp", channel, recorder);
        }

        [Fact]
        public void ARefusedConnectionReachesHandleException()
        {
            Recorder tcp = new Recorder();
            // Nothing listens on a fresh free port, so the connect fails and the handler records
            // exactly one SocketException.
            Connected(Client.Network.OnConnectTcpSocket<TextSerialized>("tcp-refused", Host, (ushort)Player.FreePort(), tcp), tcp);
            Assert.Equal(new[] { "SocketException" }, tcp.events);
            // A failed connect leaves no channel registered under its name.
            Assert.Null(Client.Network.GetChannel("tcp-refused")); // a later connect under the name tries again

            Recorder ws = new Recorder();
            Connected(Client.Network.OnConnectWebSocket<TextSerialized>("ws-refused", $"ws://{Host}:{Player.FreePort()}/echo", ws), ws);
            Assert.Equal(new[] { "Exception" }, ws.events);
            Assert.Null(Client.Network.GetChannel("ws-refused"));

            Recorder kcp = new Recorder();
            int port = Player.FreePort();
            // KCP runs over UDP, which has no handshake, so this connect completes; the failure
            // only shows up as a SocketException once a datagram is sent.
            var channel = Connected(Client.Network.OnConnectKcpSocket<TextSerialized>("kcp-refused", 7, Host, (ushort)port, kcp), kcp);
            channel.WriteAndFlush("anyone?");
            Player.RunUntil(() => kcp.events.Contains("SocketException"), 10, true);
            // Binds a peer to the very port the channel is sending to, so its retransmission now
            // reaches a peer and the echo arrives.
            KcpEcho(7, port); // a peer comes up there: the channel still receives, KCP's resend is answered
            Player.RunUntil(() => kcp.events.Contains("received anyone?"), 10, true);
            Client.Network.CloseConnect("kcp-refused");
        }

        [Fact]
        public void ADroppedPeerReachesHandleInactivedAndASilentKcpPeerTimesOutOnce()
        {
            Recorder tcp = new Recorder();
            Connected(Client.Network.OnConnectTcpSocket<TextSerialized>("tcp-dropped", Host, (ushort)TcpEcho(), tcp), tcp);
            Recorder ws = new Recorder();
            Connected(Client.Network.OnConnectWebSocket<TextSerialized>("ws-dropped", WebSocketEcho(), ws), ws);
            Recorder kcp = new Recorder();
            var channel = Connected(Client.Network.OnConnectKcpSocket<TextSerialized>("kcp-dropped", 9, Host, (ushort)KcpEcho(9), kcp), kcp);
            channel.WriteAndFlush("ping");
            Player.RunUntil(() => kcp.events.Contains("received ping"), 10, true);
            // Arms a 300 millisecond receive timeout on the KCP channel before the peer is
            // stopped.
            channel.Timeout(300);
            // The pause lets the peer's final acknowledgements reach the channel, so the timeout
            // stems from silence rather than unacknowledged data.
            Thread.Sleep(100); // the last acks
            // Stops all three peers at once: TCP and WebSocket see the peer close and report
            // inactived, while KCP, having no close signal, reports a TimeoutException.
            Dispose();
            Player.RunUntil(() => tcp.events.Contains("inactived") && ws.events.Contains("inactived") && kcp.events.Contains("TimeoutException"), 10, true);
            // Waits one more second to show the timeout is reported only once.
            DateTime later = DateTime.Now.AddSeconds(1); // a while longer: the timeout does not fire again
            Player.RunUntil(() => DateTime.Now > later, 5, true);
            Assert.Single(kcp.events, e => e == "TimeoutException");
            Client.Network.CloseConnect("kcp-dropped");
        }

        [Fact]
        public void AppQuitClosesEveryChannel()
        {
            Recorder tcp = new Recorder();
            Connected(Client.Network.OnConnectTcpSocket<TextSerialized>("tcp-quit", Host, (ushort)TcpEcho(), tcp), tcp);
            Recorder ws = new Recorder();
            Connected(Client.Network.OnConnectWebSocket<TextSerialized>("ws-quit", WebSocketEcho(), ws), ws);
            Recorder kcp = new Recorder();
            Connected(Client.Network.OnConnectKcpSocket<TextSerialized>("kcp-quit", 11, Host, (ushort)KcpEcho(11), kcp), kcp);
            // The APP_QUIT event must close every open channel, each of which reports inactived.
            Client.Events.Notify("APP_QUIT");
            Player.RunUntil(() => new[] { tcp, ws, kcp }.All(r => r.events.Contains("inactived")), 10, true);
        }

        /// <summary>A game's networked component: what it is told.</summary>
        public class Networked : NetworkComponent<TextSerialized>
        {
            public readonly List<string> events = new List<string>();

            protected override void HandleActived() => events.Add("actived");
            protected override void HandleReceive(object message) => events.Add("received " + message);
        }

        [Fact]
        public void NetworkComponentConnectsAsItsOptionsSay()
        {
            Entity entity = new World().NewEntity();
            // Options carrying a type, host and port make the component open its own channel under
            // that name.
            Networked tcp = entity.AddComponent<Networked>(new NetworkOptions("component-tcp", NetworkOptions.NetworkType.TCP, Host, (ushort)TcpEcho()));
            Player.RunUntil(() => tcp.events.Contains("actived"), 10, true);
            tcp.WriteAndFlush("hi");
            Player.RunUntil(() => tcp.events.Contains("received hi"), 10, true);

            // Options with only a name attach the component to the channel already open under that
            // name, so it also receives the echo of a write made through the first component.
            Networked shared = new World().NewEntity().AddComponent<Networked>(new NetworkOptions("component-tcp"));
            tcp.WriteAndFlush("both");
            Player.RunUntil(() => shared.events.Contains("received both"), 10, true);

            // A name with no open channel connects nothing, and writing through such a component
            // must not throw.
            Networked none = new World().NewEntity().AddComponent<Networked>(new NetworkOptions("component-none"));
            Assert.Null(Client.Network.GetChannel("component-none"));
            none.WriteAndFlush("nowhere");
            Client.Network.CloseConnect("component-tcp");
        }
    }
}
