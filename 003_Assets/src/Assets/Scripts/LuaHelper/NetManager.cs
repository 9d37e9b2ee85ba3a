/*
 * Runs named TCP or UDP connections, each on a background task that connects, reads bytes and
 * splits them into framed packets. The task only enqueues events; Update drains them on the main
 * thread, marks links connected, dispatches callbacks by reflection and passes packets to
 * Message.OnNetMessage. Sends run on the caller's thread straight onto the socket. Replacing or
 * closing a name removes its mapping, and Update compares link identity so events from an older
 * task are dropped.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

namespace SHOOTER.Framework
{
    /// <summary>
    /// 网络管理器. 按名字管理 TCP 连接("ConnectTcp", "GameTcp", "BattleStateTcp"; "BattleTcp" 走 UDP),
    /// 连接事件在主线程回调同名类的静态方法 OnConnect / OnDisconnect / OnConnectFail (没有该方法时忽略),
    /// 数据包在主线程交给 Message.OnNetMessage.
    /// 包头 8 字节(小端): [0] 压缩标志, [1] 0, [2-3] 协议号 uint16, [4-7] 包体长度 int32; 包体 >= 1024 字节时 zlib 压缩.
    /// </summary>
    public class NetManager : MonoBehaviour
    {
        /// <summary>
        /// Negative codes share the opcode slot of queued events; real opcodes are read as uint16
        /// (0 to 65535), so they never collide.
        /// </summary>
        public const int EVENT_CONNECT = -1;
        public const int EVENT_DISCONNECT = -2;
        public const int EVENT_CONNECT_FAIL = -3;

        public const int HEAD_SIZE = 8;
        public const int COMPRESS_SIZE = 1024;
        /// <summary>
        /// A declared body length above this (64 MiB) or below zero is treated as a broken stream
        /// and ends the receive loop.
        /// </summary>
        public const int MAX_BODY = 64 * 1024 * 1024;
        public const int CONNECT_TIMEOUT = 10000;

        /// <summary>
        /// UDP 包的首字节: 连接请求(服务器原样回一个表示接受), 数据(后面是同样的 8 字节包头的包), 断开.
        /// </summary>
        public const byte UDP_CONNECT = 1;
        public const byte UDP_DATA = 2;
        public const byte UDP_DISCONNECT = 3;

        /// <summary>
        /// One connection. The background task reads closed and fills buffer and count; connected
        /// and disconnected are set on the main thread.
        /// </summary>
        private class Link
        {
            public string name;
            public string ip;
            public int port;
            public TcpClient client;
            public NetworkStream stream;
            public UdpClient udp;
            public byte[] buffer = new byte[0];
            public int count;
            public volatile bool closed;
            /// <summary>
            /// Set only in Update after EVENT_CONNECT, so sends before that point are dropped.
            /// </summary>
            public bool connected;
            /// <summary>
            /// Once true, no later event raises OnDisconnect for this link, so the callback fires
            /// at most once and never after a silent close.
            /// </summary>
            public bool disconnected;
        }

        private class Event
        {
            public Link link;
            public s_net_message message;
        }

        private readonly Dictionary<string, Link> links_ = new Dictionary<string, Link>();
        private readonly ConcurrentQueue<Event> events_ = new ConcurrentQueue<Event>();
        /// <summary>
        /// Type lookup cache per name; a null entry records that no class was found, so the search
        /// is not repeated.
        /// </summary>
        private static readonly Dictionary<string, Type> handlers_ = new Dictionary<string, Type>();

        /// <summary>
        /// 建立 TCP 连接; 结果以 OnConnect 或 OnConnectFail 回调. 同名的旧连接先关掉(不回调).
        /// </summary>
        public void Connect(string name, string ip, int port)
        {
            // The old task keeps running until its socket closes, but its events no longer match
            // links_[name] and are skipped.
            Close(name, false);
            Link link = new Link { name = name, ip = ip, port = port, client = new TcpClient() };
            link.client.NoDelay = true;
            links_[name] = link;
            Task.Run(() => Run(link));
        }

        /// <summary>
        /// 建立 UDP 连接(战斗): 发连接请求, 服务器回应即连上; 结果以 OnConnect 或 OnConnectFail 回调.
        /// </summary>
        public void UdpConnect(string name, string ip, int port)
        {
            Close(name, false);
            Link link = new Link { name = name, ip = ip, port = port, udp = new UdpClient() };
            links_[name] = link;
            Task.Run(() => Run(link));
        }

        /// <summary>
        /// 断开连接; 已连接时以 OnDisconnect 回调.
        /// </summary>
        public void Disconnect(string name)
        {
            Close(name, true);
        }

        private void Close(string name, bool notify)
        {
            Link link;
            if (!links_.TryGetValue(name, out link))
            {
                return;
            }
            // Removed before the sockets close, so every event the old task posts afterwards is
            // treated as stale.
            links_.Remove(name);
            // Set first so the exceptions the closed sockets cause in Run are not logged as
            // warnings.
            link.closed = true;
            if (link.udp != null && link.connected)
            {
                try
                {
                    link.udp.Send(new byte[] { UDP_DISCONNECT }, 1);
                }
                catch (Exception)
                {
                }
            }
            link.client?.Close();
            link.udp?.Close();
            // With notify, Update still dispatches OnDisconnect for this no longer current link,
            // and the task's own later disconnect event finds disconnected set and is skipped.
            // Otherwise every callback is blocked, so closing a pending connect reports nothing.
            if (link.connected && notify)
            {
                Post(link, EVENT_DISCONNECT, null);
            }
            else
            {
                link.disconnected = true;
            }
        }

        public bool Isconnect(string name)
        {
            Link link;
            return links_.TryGetValue(name, out link) && link.connected;
        }

        /// <summary>
        /// 发送一条消息(操作码 + 消息体). 未连接时丢弃.
        /// </summary>
        public void SendMessage(string name, int opcode, byte[] data)
        {
            Link link;
            if (!links_.TryGetValue(name, out link) || !link.connected || (link.stream == null && link.udp == null))
            {
                Debug.LogWarning("NetManager: " + name + " not connected, drop " + opcode);
                return;
            }
            try
            {
                byte[] packet = Pack(opcode, data);
                if (link.udp != null)
                {
                    // Example: a 10-byte body gives an 18-byte packet and a 19-byte datagram.
                    byte[] datagram = new byte[packet.Length + 1];
                    datagram[0] = UDP_DATA;
                    Buffer.BlockCopy(packet, 0, datagram, 1, packet.Length);
                    link.udp.Send(datagram, datagram.Length);
                }
                else
                {
                    // Synchronous write: the caller's thread waits until the bytes are handed to
                    // the socket.
                    link.stream.Write(packet, 0, packet.Length);
                }
            }
            catch (Exception e)
            {
                Debug.LogWarning("NetManager: " + name + " send " + opcode + ": " + e.Message);
                // No callback here: closing the sockets makes Run's pending read end, and its
                // disconnect event reaches OnDisconnect through Update.
                Lost(link);
            }
        }

        /// <summary>
        /// 发送一条没有消息体的消息.
        /// </summary>
        public void SendMessageNull(string name, int opcode)
        {
            SendMessage(name, opcode, null);
        }

        /// <summary>
        /// 往返延迟(毫秒). 只有战斗连接用, 这里不测.
        /// </summary>
        public int GetPing(string name)
        {
            return 0;
        }

        /// <summary>
        /// 打包: 8 字节包头 + 包体(>= COMPRESS_SIZE 时 zlib 压缩).
        /// </summary>
        public static byte[] Pack(int opcode, byte[] data)
        {
            byte[] body = data ?? new byte[0];
            // Example: 1023 bytes go out raw, 1024 bytes are compressed.
            bool compress = body.Length >= COMPRESS_SIZE;
            if (compress)
            {
                using (MemoryStream ms = new MemoryStream())
                {
                    // leaveOpen keeps ms usable after the zlib stream is disposed; the dispose
                    // writes the stream's tail, so ToArray must come after this block.
                    using (ZLibStream z = new ZLibStream(ms, CompressionLevel.Fastest, true))
                    {
                        z.Write(body, 0, body.Length);
                    }
                    body = ms.ToArray();
                }
            }
            byte[] packet = new byte[HEAD_SIZE + body.Length];
            packet[0] = (byte)(compress ? 1 : 0);
            packet[1] = 0;
            // The cast keeps the low 16 bits. On a little-endian host, opcode 5 with 3 body bytes
            // gives 00 00 05 00 03 00 00 00 followed by the body.
            BitConverter.TryWriteBytes(new Span<byte>(packet, 2, 2), (ushort)opcode);
            BitConverter.TryWriteBytes(new Span<byte>(packet, 4, 4), body.Length);
            Buffer.BlockCopy(body, 0, packet, HEAD_SIZE, body.Length);
            return packet;
        }

        /// <summary>
        /// 解包体: 压缩标志为 1 时 zlib 解压.
        /// </summary>
        public static byte[] Unpack(bool compressed, byte[] body)
        {
            if (!compressed)
            {
                return body;
            }
            // Called from Receive on the background task; corrupt data throws there and ends the
            // connection.
            using (ZLibStream z = new ZLibStream(new MemoryStream(body), CompressionMode.Decompress))
            using (MemoryStream ms = new MemoryStream())
            {
                z.CopyTo(ms);
                return ms.ToArray();
            }
        }

        /// <summary>
        /// 连接线程: 连接, 然后收包, 直到断开. UDP 连接先发连接请求, 服务器回应即连上; 每个数据包去掉首字节后同 TCP 一样累积,
        /// 服务器发来断开即断开.
        /// </summary>
        private async Task Run(Link link)
        {
            try
            {
                using (CancellationTokenSource cts = new CancellationTokenSource(CONNECT_TIMEOUT))
                {
                    if (link.udp != null)
                    {
                        link.udp.Connect(link.ip, link.port);
                        link.udp.Send(new byte[] { UDP_CONNECT }, 1);
                        // A single request is sent; if it or the reply is lost, the wait is
                        // cancelled at CONNECT_TIMEOUT and the connect fails.
                        UdpReceiveResult reply = await link.udp.ReceiveAsync(cts.Token);
                        if (reply.Buffer.Length == 0 || reply.Buffer[0] != UDP_CONNECT)
                        {
                            throw new InvalidDataException("no connect reply");
                        }
                    }
                    else
                    {
                        await link.client.ConnectAsync(link.ip, link.port, cts.Token);
                        link.stream = link.client.GetStream();
                    }
                }
            }
            catch (Exception e)
            {
                // A closed link was cancelled on purpose, so no warning; its fail event is skipped
                // in Update as stale.
                if (!link.closed)
                {
                    Debug.LogWarning("NetManager: connect " + link.name + " " + link.ip + ":" + link.port + ": " + e.Message);
                }
                Post(link, EVENT_CONNECT_FAIL, null);
                return;
            }
            Post(link, EVENT_CONNECT, null);

            byte[] chunk = new byte[8192];
            try
            {
                while (true)
                {
                    if (link.udp != null)
                    {
                        // No token here: the wait ends on a datagram, or with an exception once
                        // Close or Lost closes the socket.
                        byte[] datagram = (await link.udp.ReceiveAsync()).Buffer;
                        if (datagram.Length == 0 || datagram[0] == UDP_DISCONNECT)
                        {
                            break;
                        }
                        if (datagram[0] == UDP_DATA)
                        {
                            // Datagrams feed the same reassembly buffer as TCP, so one datagram
                            // may carry several packets or part of one.
                            Receive(link, datagram, 1, datagram.Length - 1);
                        }
                        continue;
                    }
                    int n = await link.stream.ReadAsync(chunk, 0, chunk.Length);
                    if (n <= 0)
                    {
                        break;
                    }
                    Receive(link, chunk, 0, n);
                }
            }
            catch (Exception e)
            {
                if (!link.closed)
                {
                    Debug.LogWarning("NetManager: " + link.name + " receive: " + e.Message);
                }
            }
            // Posted whenever the loop ends; Update ignores it unless the link had connected and
            // no disconnect was handled yet.
            Post(link, EVENT_DISCONNECT, null);
        }

        /// <summary>
        /// 收到的字节累积起来, 每凑满一个包投递一次.
        /// </summary>
        private void Receive(Link link, byte[] data, int start, int n)
        {
            if (link.count + n > link.buffer.Length)
            {
                // Doubles or grows to fit: from 0 with 8192 incoming it becomes 8192; 100 more
                // with 8192 held gives max(16384, 8292) = 16384.
                Array.Resize(ref link.buffer, Math.Max(link.buffer.Length * 2, link.count + n));
            }
            Buffer.BlockCopy(data, start, link.buffer, link.count, n);
            link.count += n;

            byte[] buffer = link.buffer;
            int offset = 0;
            while (link.count - offset >= HEAD_SIZE)
            {
                bool compressed = buffer[offset] != 0;
                int opcode = BitConverter.ToUInt16(buffer, offset + 2);
                int size = BitConverter.ToInt32(buffer, offset + 4);
                if (size < 0 || size > MAX_BODY)
                {
                    // The exception leaves Receive and ends Run's loop, so the link disconnects.
                    throw new InvalidDataException("bad packet length " + size);
                }
                // Body incomplete: stop, and the header stays in the buffer for the next call.
                if (link.count - offset < HEAD_SIZE + size)
                {
                    break;
                }
                byte[] body = new byte[size];
                Buffer.BlockCopy(buffer, offset + HEAD_SIZE, body, 0, size);
                offset += HEAD_SIZE + size;
                Post(link, opcode, Unpack(compressed, body));
            }
            if (offset > 0)
            {
                // Moves the leftover bytes to the front: with count 30 and one 18-byte packet
                // consumed, 12 bytes move and count becomes 12.
                Array.Copy(buffer, offset, buffer, 0, link.count - offset);
                link.count -= offset;
            }
        }

        private void Post(Link link, int opcode, byte[] body)
        {
            events_.Enqueue(new Event { link = link, message = new s_net_message(opcode, body) });
        }

        /// <summary>
        /// 连接断了(发送失败): 关掉套接字, 收包线程随即投递断开事件.
        /// </summary>
        private void Lost(Link link)
        {
            // Leaves the link registered and closed unset, so Run logs the error and its
            // disconnect event takes the normal path to OnDisconnect.
            link.client?.Close();
            link.udp?.Close();
        }

        void Update()
        {
            Event e;
            while (events_.TryDequeue(out e))
            {
                Link link = e.link;
                int opcode = e.message.opcode;
                Link cur;
                // True only when this event's link is still the one registered under its name.
                bool current = links_.TryGetValue(link.name, out cur) && cur == link;
                if (opcode == EVENT_CONNECT)
                {
                    if (!current)
                    {
                        continue;
                    }
                    link.connected = true;
                    Dispatch(link.name, "OnConnect");
                }
                else if (opcode == EVENT_CONNECT_FAIL)
                {
                    if (!current)
                    {
                        continue;
                    }
                    // The failed link is removed and its sockets closed before OnConnectFail runs,
                    // so the handler may call Connect again.
                    links_.Remove(link.name);
                    link.client?.Close();
                    link.udp?.Close();
                    Dispatch(link.name, "OnConnectFail");
                }
                else if (opcode == EVENT_DISCONNECT)
                {
                    // Skipped when already reported, closed without notice, or never connected.
                    if (link.disconnected || !link.connected)
                    {
                        continue;
                    }
                    link.disconnected = true;
                    // A current link ended from the remote side or a send failure; one no longer
                    // current was already removed by Close.
                    if (current)
                    {
                        links_.Remove(link.name);
                        link.closed = true;
                        link.client?.Close();
                        link.udp?.Close();
                    }
                    Dispatch(link.name, "OnDisconnect");
                }
                else if (current)
                {
                    try
                    {
                        // Only packets of the current link reach here; ones from replaced or
                        // closed links are dropped even if queued before the close.
                        Message.OnNetMessage(e.message);
                    }
                    catch (Exception ex)
                    {
                        Debug.LogError("NetManager: " + link.name + " message " + opcode + ": " + ex);
                    }
                }
            }
        }

        void OnDestroy()
        {
            // Keys are copied because Close removes entries; no callbacks run during teardown.
            foreach (string name in new List<string>(links_.Keys))
            {
                Close(name, false);
            }
        }

        /// <summary>
        /// 调用名为 name 的类(全局或 SHOOTER 命名空间)的静态方法.
        /// </summary>
        private static void Dispatch(string name, string method)
        {
            Type type;
            if (!handlers_.TryGetValue(name, out type))
            {
                Assembly assembly = typeof(NetManager).Assembly;
                type = assembly.GetType(name) ?? assembly.GetType("SHOOTER." + name);
                handlers_[name] = type;
            }
            // Only a parameterless static method, public or not, matches; without one the event is
            // ignored.
            MethodInfo info = type != null ? type.GetMethod(method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static, null, Type.EmptyTypes, null) : null;
            if (info == null)
            {
                return;
            }
            try
            {
                info.Invoke(null, null);
            }
            catch (TargetInvocationException e)
            {
                // Invoke wraps the handler's exception; the inner one is logged and the rest of
                // the queue continues.
                Debug.LogError(name + "." + method + ": " + (e.InnerException ?? e));
            }
        }
    }
}
