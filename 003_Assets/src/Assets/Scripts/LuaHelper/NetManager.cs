using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace SHOOTER.Framework
{
    /// <summary>
    /// 网络管理器. 按名字管理连接("ConnectTcp", "GameTcp", "BattleTcp", "BattleStateTcp"),
    /// 连接事件在主线程回调同名类的静态方法 OnConnect / OnDisconnect / OnConnectFail (没有该方法时忽略).
    /// 传输层(套接字, 8 字节包头, 压缩, 数据包交给 Message.OnNetMessage)尚未接入: 连接一律失败, 发送被丢弃.
    /// </summary>
    public class NetManager : MonoBehaviour
    {
        public const int EVENT_CONNECT = -1;
        public const int EVENT_DISCONNECT = -2;
        public const int EVENT_CONNECT_FAIL = -3;

        private class Link
        {
            public string ip;
            public int port;
            public bool udp;
            public bool connected;
        }

        private readonly Dictionary<string, Link> links_ = new Dictionary<string, Link>();
        private readonly ConcurrentQueue<KeyValuePair<string, int>> events_ = new ConcurrentQueue<KeyValuePair<string, int>>();
        private static readonly Dictionary<string, Type> handlers_ = new Dictionary<string, Type>();

        /// <summary>
        /// 建立 TCP 连接; 结果以 OnConnect 或 OnConnectFail 回调.
        /// </summary>
        public void Connect(string name, string ip, int port)
        {
            Open(name, ip, port, false);
        }

        /// <summary>
        /// 建立 UDP 连接(战斗); 结果以 OnConnect 或 OnConnectFail 回调.
        /// </summary>
        public void UdpConnect(string name, string ip, int port)
        {
            Open(name, ip, port, true);
        }

        private void Open(string name, string ip, int port, bool udp)
        {
            Close(name, false);
            links_[name] = new Link { ip = ip, port = port, udp = udp, connected = false };
            Debug.LogWarning("NetManager: no transport for " + name + " (" + (udp ? "udp " : "tcp ") + ip + ":" + port + ")");
            PostEvent(name, EVENT_CONNECT_FAIL);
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
            if (links_.TryGetValue(name, out Link link))
            {
                links_.Remove(name);
                if (link.connected && notify)
                {
                    PostEvent(name, EVENT_DISCONNECT);
                }
            }
        }

        public bool Isconnect(string name)
        {
            return links_.TryGetValue(name, out Link link) && link.connected;
        }

        /// <summary>
        /// 发送一条消息(操作码 + 消息体).
        /// </summary>
        public void SendMessage(string name, int opcode, byte[] data)
        {
            if (!Isconnect(name))
            {
                Debug.LogWarning("NetManager: " + name + " not connected, drop " + opcode);
                return;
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
        /// 往返延迟(毫秒).
        /// </summary>
        public int GetPing(string name)
        {
            return 0;
        }

        /// <summary>
        /// 登记一个连接事件(任何线程可调用), 下一帧在主线程回调.
        /// </summary>
        public void PostEvent(string name, int code)
        {
            events_.Enqueue(new KeyValuePair<string, int>(name, code));
        }

        void Update()
        {
            while (events_.TryDequeue(out KeyValuePair<string, int> e))
            {
                string method = e.Value == EVENT_CONNECT ? "OnConnect" : e.Value == EVENT_DISCONNECT ? "OnDisconnect" : "OnConnectFail";
                if (links_.TryGetValue(e.Key, out Link link))
                {
                    if (e.Value == EVENT_CONNECT)
                    {
                        link.connected = true;
                    }
                    else if (e.Value == EVENT_CONNECT_FAIL)
                    {
                        links_.Remove(e.Key);
                    }
                }
                Dispatch(e.Key, method);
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
                Debug.LogError(name + "." + method + ": " + (e.InnerException ?? e));
            }
        }
    }
}
