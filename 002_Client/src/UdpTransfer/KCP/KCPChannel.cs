/*
 * Runs a KCP reliable-messaging session over a UdpClient, with a dedicated background thread that
 * drives the protocol. Connect builds the socket and the Kcp instance and starts an async receive
 * loop. The receive callback queues raw datagrams under LOCK. WriteAndFlush serializes messages
 * into sendList under SEND_LOCK. The worker thread's Update drains both queues into Kcp, hands
 * each complete message to the handlers on the main thread, ticks Kcp, and raises a one-shot
 * TimeoutException when no datagram has arrived for the configured time.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using static ElsaFen.Client;
using ElsaFen.Transport.Common;

namespace ElsaFen.Transport.UDP
{
    /// <summary>
    /// KCP 客户端(兼容服务器)
    /// </summary> 
    public class KCPChannel : IChannel
    {
        protected UdpClient client;
        /// <summary>
        /// Cleared by Close before the socket is closed, so the receive callback and the worker
        /// loop can tell a shutdown apart from a real failure.
        /// </summary>
        protected volatile bool running;
        /// <summary>
        /// Set by EndReceive to the sender of the last datagram and exposed through uri.
        /// </summary>
        private IPEndPoint curAddr;
        protected Kcp kcp;
        private INetworkSerialized serialized;

        private string address;

        private int cid;

        /// <summary>
        /// Guards received and the lastTime update made together with it in the receive callback.
        /// </summary>
        protected object LOCK = new object();
        /// <summary>
        /// Guards sendList between caller threads and the worker thread.
        /// </summary>
        protected object SEND_LOCK = new object();
        protected IPEndPoint serverAddr;
        protected LinkedList<ByteBuf> received = new LinkedList<ByteBuf>();

        protected LinkedList<ByteBuf> sendList = new LinkedList<ByteBuf>();

        private ushort port;
        protected int interval = 100;
        protected int nodelay = 0;
        protected int resend = 0;
        protected int nc = 0;

        protected int sndwnd = 32;

        protected int rcvwnd = 32;

        /// <summary>
        /// Set by the receive callback and by Send so the worker thread runs kcp.Update at once
        /// instead of waiting for the next scheduled tick.
        /// </summary>
        protected volatile bool needUpdate;

        protected int mtu = 1400;
        protected long timeout = 0;
        /// <summary>
        /// Stays DateTime.MinValue until the first datagram arrives, so the timeout check is off
        /// until then.
        /// </summary>
        protected DateTime lastTime;

        /// <summary>
        /// A value of -1 means no minimum RTO has been set; Connect only applies values of 0 or
        /// more.
        /// </summary>
        private int minRto = -1;

        List<IChannelHandler> networkOutput = new List<IChannelHandler>();

        /// <summary>
        /// KCP Channle
        /// </summary>
        public KCPChannel(int cid, string address, ushort port, INetworkSerialized serialized)
        {
            this.port = port;
            this.cid = cid;
            this.address = address;
            this.serialized = serialized;
            // These calls overwrite the field initializers, for example interval 100 becomes 10.
            // They are only stored here and passed to Kcp in Connect.
            NoDelay(1, 10, 2, 1);

            WndSize(64, 64);

            Timeout(10 * 1000);

            SetMtu(512);

            SetMinRto(10);
        }

        public string uri
        {
            get
            {
                // Stays empty until a datagram has been received, because only EndReceive fills
                // curAddr.
                if (curAddr == null)
                    return string.Empty;
                return curAddr.ToString();
            }
        }

        public bool IsConnected
        {
            get { return running; }
        }

        public Task Connect()
        {
            if (null != address)
            {
                serverAddr = new IPEndPoint(
                    IPAddress.Parse(address), port);
            }

            // 客户端使用系统分配的本地端口, 不占用服务器的端口
            client = serverAddr == null ? new UdpClient(port) : new UdpClient();

            // Conversation id and tuning must match the peer's, so they are applied before any
            // traffic flows.
            kcp = new Kcp(cid, output, null);
            kcp.SetConv(cid);
            kcp.NoDelay(nodelay, interval, resend, nc);
            kcp.WndSize(sndwnd, rcvwnd);
            kcp.SetMtu(mtu);
            if (minRto >= 0)
            {
                kcp.SetMinRto(minRto);
            }

            try
            {
                if (null != serverAddr)
                {
                    // Connecting the UdpClient lets output call Send without an endpoint.
                    client.Connect(serverAddr);
                }

                client.BeginReceive(Received, client);

                //KCP消息接收处理线程
                Thread thread = new Thread(run);
                thread.IsBackground = true;
                // Set before Start, or run would see false and exit at once.
                running = true;
                thread.Start(); //开启线程

                // Handler callbacks are always marshalled to the main thread, here and in every
                // notification below.
                Tools.RunningInMainThread(() =>
                {
                    for (int i = 0; i < networkOutput.Count; i++)
                    {
                        networkOutput[i].HandleActived(this);
                    }
                });
            }
            catch (Exception ex)
            {
                Tools.RunningInMainThread(() =>
                {
                    for (int i = 0; i < networkOutput.Count; i++)
                    {
                        networkOutput[i].HandleException(this, ex);
                    }
                });
            }

            return Task.CompletedTask;
        }

        public Task Close()
        {
            if (running)
            {
                // Cleared before client.Close, so the ObjectDisposedException raised in Received
                // returns quietly and run stops after its current pass.
                running = false;
                try
                {
                    //释放客户端
                    client.Close();
                    Tools.RunningInMainThread(() =>
                    {
                        for (int i = 0; i < networkOutput.Count; i++)
                        {
                            networkOutput[i].HandleInactived(this);
                        }
                    });
                }
                catch (Exception)
                {
                }
            }

            return Task.CompletedTask;
        }

        private void run()
        {
            while (running)
            {
                // Each pass calls Update, then spins with Thread.Sleep(0) for up to 10 ms. It
                // breaks out early when a datagram or a send sets needUpdate.
                DateTime now = DateTime.Now;
                Update();
                if (needUpdate == false)
                {
                    DateTime next = DateTime.Now;
                    while ((next - now).TotalMilliseconds < 10)
                    {
                        if (needUpdate == true)
                            break;
                        Thread.Sleep(0);
                        next = DateTime.Now;
                    }
                }
            }
        }

        public void Timeout(long timeout)
        {
            this.timeout = timeout;
        }

        /// <summary>
        /// The Kcp output callback, called from inside kcp.Update on the worker thread, sends one
        /// encoded segment as a single datagram.
        /// </summary>
        private void output(ByteBuf msg, object user)
        {
            try
            {
                client.Send(msg.GetRaw(), msg.ReadableBytes());
            }
            catch (SocketException) // 对端拒绝(ICMP): 接收时已报告; 这个包丢掉, KCP 会重发
            {
            }
            catch (ObjectDisposedException) // Close 时线程正在发送
            {
            }
        }

        private void Received(IAsyncResult ar)
        {
            UdpClient udpClient = (UdpClient) ar.AsyncState;
            try
            {
                // Also records the sender in curAddr.
                var buff = udpClient.EndReceive(ar, ref curAddr);

                lock (LOCK)
                {
                    received.AddLast(new ByteBuf(buff));
                    needUpdate = true;
                    // Refreshing lastTime on every datagram restarts the inactivity timeout.
                    lastTime = DateTime.Now;
                }

                // Re-arms the receive, so only one BeginReceive is outstanding at a time.
                udpClient.BeginReceive(Received, ar.AsyncState);
            }
            catch (Exception e)
            {
                if (!running) // 已关闭
                {
                    return;
                }
                Tools.RunningInMainThread(() =>
                {
                    for (int i = 0; i < networkOutput.Count; i++)
                    {
                        networkOutput[i].HandleException(this, e);
                    }
                });
                try
                {
                    udpClient.BeginReceive(Received, ar.AsyncState); // 继续接收(如对端拒绝的ICMP之后)
                }
                catch (ObjectDisposedException) // 已关闭
                {
                }
            }
        }

        public void RemoveOutput(IChannelHandler handler)
        {
            networkOutput.Remove(handler);
        }

        public Task WriteAndFlush(object message)
        {
            var msg = serialized.Serialized(message);
            Send(msg);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Only queues the message. Kcp is not thread-safe, so the actual kcp.Send happens on the
        /// worker thread in Update.
        /// </summary>
        private void Send(ByteBuf content)
        {
            lock (SEND_LOCK)
            {
                sendList.AddLast(content);
                needUpdate = true;
            }
        }

        private void Update()
        {
            // Raw datagrams go into Kcp first so acknowledgements and data are processed before
            // messages are read or new ones sent.
            lock (LOCK)
            {
                while (received.Count > 0)
                {
                    var msg = received.First.Value;
                    kcp.Input(msg);
                    received.RemoveFirst();
                }
            }

            int size;
            // PeekSize is positive only when a whole message has been reassembled. The loop takes
            // one message per pass and stops when none is left.
            while ((size = kcp.PeekSize()) > 0)
            {
                // A fresh buffer each pass, so each queued main-thread lambda deserializes its own
                // message.
                ByteBuf buf = new ByteBuf(size);
                if (kcp.Receive(buf) > 0)
                {
                    Tools.RunningInMainThread(() =>
                    {
                        var message = serialized.Deserialized(buf);
                        for (int i = 0; i < networkOutput.Count; i++)
                        {
                            networkOutput[i].HandleReceive(this, message);
                        }
                    });
                }
            }

            lock (SEND_LOCK)
            {
                while (sendList.Count > 0)
                {
                    var content = sendList.First.Value;
                    kcp.Send(content);
                    sendList.RemoveFirst();
                }
            }

            int ticks = Environment.TickCount; // 毫秒
            // Kcp is updated on demand after new input or output, or when the time from the
            // previous Check is due. Check returns the next time in milliseconds when Update is
            // needed.
            if (needUpdate ||
                ticks >= kcp.GetNextUpdate())
            {
                kcp.Update(ticks);
                kcp.SetNextUpdate(kcp.Check(ticks));
                needUpdate = false;
            }

            // Example: with timeout 10000 and a last datagram at time T, the first pass after T
            // plus 10000 ms raises TimeoutException. lastTime is then reset, so it fires only once
            // until another datagram arrives.
            if (timeout > 0 && lastTime != DateTime.MinValue)
            {
                if ((DateTime.Now - lastTime).TotalMilliseconds > timeout)
                {
                    lastTime = DateTime.MinValue; // 超时只通知一次
                    Tools.RunningInMainThread(() =>
                    {
                        for (int i = 0; i < networkOutput.Count; i++)
                        {
                            networkOutput[i].HandleException(this, new TimeoutException());
                        }
                    });
                }
            }
        }

        public void AddOutput(IChannelHandler handler)
        {
            networkOutput.Add(handler);
        }

        private void NoDelay(int nodelay, int interval, int resend,
            int nc)
        {
            this.nodelay = nodelay;
            this.interval = interval;
            this.resend = resend;
            this.nc = nc;
        }

        private void WndSize(int sndwnd, int rcvwnd)
        {
            this.sndwnd = sndwnd;
            this.rcvwnd = rcvwnd;
        }

        private void SetMtu(int mtu)
        {
            this.mtu = mtu;
        }

        private bool IsStream()
        {
            return kcp.IsStream();
        }

        private void SetStream(bool stream)
        {
            kcp.SetStream(stream);
        }

        /// <summary>
        /// Before Connect the value is only stored, and Connect applies it. After Connect it also
        /// goes straight to the live Kcp.
        /// </summary>
        private void SetMinRto(int min)
        {
            minRto = min;
            if (kcp != null)
            {
                kcp.SetMinRto(min);
            }
        }

        /// <summary>
        /// SetConv, IsStream and SetStream need the Kcp created in Connect; before Connect, kcp is
        /// null.
        /// </summary>
        private void SetConv(int conv)
        {
            kcp.SetConv(conv);
        }

        /// <summary>
        /// Request/response sends are not supported on this channel; callers must use the
        /// non-generic WriteAndFlush.
        /// </summary>
        public Task<T> WriteAndFlush<T>(object meesage)
        {
            throw new NotSupportedException();
        }
    }
}
