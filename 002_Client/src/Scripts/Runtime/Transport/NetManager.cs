/*
 * Keeps one named network channel per name, whether WebSocket, TCP or KCP, inside a singleton.
 * Each connect method returns the channel already stored under that name. Otherwise it builds a
 * new channel with a fresh serializer of type T, stores it, attaches the handlers in order and
 * awaits Connect. A name already used by another kind of channel makes the cast throw. Because the
 * entry is stored before the await, a second call with the same name during the connect gets the
 * same channel while it is still connecting. CloseConnect and GetChannel work on the same map, and
 * an APP_QUIT event closes every channel.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ElsaFen;
using ElsaFen.Execute;
using ElsaFen.Transport;
using ElsaFen.Transport.Common;
using ElsaFen.Transport.TCP;
using ElsaFen.Transport.UDP;
using ElsaFen.Transport.Web;

namespace ElsaFen.Transport
{
    public class NetManager : Singleton<NetManager>
    {
        private Dictionary<string, IChannel> channels = new();

        public NetManager()
        {
            // Close is started on each channel without being awaited, and the entries stay in the
            // map.
            Client.Events.Register("APP_QUIT", () =>
            {
                foreach (var channel in channels)
                {
                    channel.Value.Close();
                }
            });
        }

        internal async Task<WebSocket> OnConnectWebSocket<T>(string name, string url,
            params IChannelHandler[] handlers) where T : INetworkSerialized
        {
            if (channels.TryGetValue(name, out var channel))
            {
                return (WebSocket)channel;
            }

            // Activator.CreateInstance needs T to have a public parameterless constructor, and
            // each channel gets its own serializer instance.
            channel = new WebSocket(url, Activator.CreateInstance<T>());
            channels.Add(name, channel);
            for (var i = 0; i < handlers.Length; i++)
            {
                channel.AddOutput(handlers[i]);
            }

            await channel.Connect();
            if (!channel.IsConnected) channels.Remove(name); // 连接失败: 不留下, 再次连接时重新创建
            return (WebSocket)channel;
        }

        internal async Task<TCPChannel> OnConnectTcpSocket<T>(string name, string address, ushort port,
            params IChannelHandler[] handlers) where T : INetworkSerialized
        {
            if (channels.TryGetValue(name, out var channel)) return (TCPChannel)channel;

            channel = new TCPChannel(address, port, Activator.CreateInstance<T>());
            channels.Add(name, channel);
            for (var i = 0; i < handlers.Length; i++)
            {
                channel.AddOutput(handlers[i]);
            }

            await channel.Connect();
            if (!channel.IsConnected) channels.Remove(name); // 连接失败: 不留下, 再次连接时重新创建
            return (TCPChannel)channel;
        }

        internal async Task<KCPChannel> OnConnectKcpSocket<T>(string name, int cid, string address, ushort port,
            params IChannelHandler[] handlers) where T : INetworkSerialized
        {
            if (channels.TryGetValue(name, out var channel)) return (KCPChannel)channel;
            // cid is passed only to the KCP channel; the WebSocket and TCP channels take no such
            // id.
            channel = new KCPChannel(cid, address, port, Activator.CreateInstance<T>());
            channels.Add(name, channel);
            for (var i = 0; i < handlers.Length; i++)
            {
                channel.AddOutput(handlers[i]);
            }

            await channel.Connect();
            if (!channel.IsConnected) channels.Remove(name); // 连接失败: 不留下, 再次连接时重新创建
            return (KCPChannel)channel;
        }

        /// <summary>
        /// An unknown name does nothing. The entry is removed only after Close completes, so
        /// GetChannel still returns the channel while it is closing.
        /// </summary>
        internal async Task CloseConnect(string name)
        {
            if (!channels.TryGetValue(name, out var channel)) return;
            await channel.Close();
            channels.Remove(name);
        }

        /// <summary>
        /// Returns null when no channel is stored under the name.
        /// </summary>
        public IChannel GetChannel(string name)
        {
            if (channels.TryGetValue(name, out var channel))
            {
                return channel;
            }

            return null;
        }
    }
}
