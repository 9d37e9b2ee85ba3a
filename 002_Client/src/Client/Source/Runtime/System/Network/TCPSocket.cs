using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace ElsaFen.Transport.TCP
{
    internal class ChannelAsyncEventArgs : SocketAsyncEventArgs
    {
        private TCPChannel channel;
        public Task Task { get; set; }
        public TaskCompletionSource CompletionSource { get; set; }

        public ChannelAsyncEventArgs(TCPChannel channel)
        {
            this.channel = channel;
        }

        public ChannelAsyncEventArgs(TCPChannel channel, TaskCompletionSource taskCompletionSource)
        {
            this.channel = channel;
            Task = taskCompletionSource.Task;
            CompletionSource = taskCompletionSource;
        }


        protected override void OnCompleted(SocketAsyncEventArgs e)
        {
            base.OnCompleted(e);
            switch (LastOperation)
            {
                case SocketAsyncOperation.Connect: // 链接成功
                    channel?.ContentCompletion(this);
                    break;
                case SocketAsyncOperation.Disconnect: // 断开链接
                    channel?.DisConntentCompletion(this);
                    break;
                case SocketAsyncOperation.Receive: // 接受成功
                case SocketAsyncOperation.ReceiveFrom:
                case SocketAsyncOperation.ReceiveMessageFrom:
                    channel?.RecvieData(this);
                    break;
                case SocketAsyncOperation.Send:// 发送成功
                case SocketAsyncOperation.SendTo:
                case SocketAsyncOperation.SendPackets:
                    channel?.SendCompletion(this);
                    break;
            }
        }
    }

    public class TCPChannel : Common.IChannel
    {
        private List<Common.IChannelHandler> networkOutput = new List<Common.IChannelHandler>();
        private Queue<ChannelAsyncEventArgs> waitingSending = new Queue<ChannelAsyncEventArgs>();
        private byte[] recv = new byte[1024 * 1024 * 10];
        private byte[] recvieCache = new byte[1024 * 10];
        private ushort port;
        private string address;
        private Socket _socket;
        private bool isSended;
        /// <summary>
        ///  收到缓冲区 尾部偏移
        /// </summary>
        private int recv_end_index;

        private INetworkSerialized serialized;

        public bool IsConnected => _socket.Connected;

        public TCPChannel(string address, ushort port, INetworkSerialized serialized)
        {
            this.port = port;
            this.address = address;
            this.serialized = serialized;
        }

        public Task Close()
        {
            var args = new ChannelAsyncEventArgs(this, new TaskCompletionSource());
            args.AcceptSocket = _socket;
            _socket.DisconnectAsync(args);
            return args.Task;
        }

        public Task Connect()
        {
            var args = new ChannelAsyncEventArgs(this, new TaskCompletionSource());
            var endPoint = new IPEndPoint(IPAddress.Parse(address), port);
            if (_socket == null)
            {
                _socket = new Socket(endPoint.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
            }
            args.RemoteEndPoint = endPoint;
            args.AcceptSocket = _socket;
            _socket.ConnectAsync(args);
            return args.Task;
        }

        internal void DisConntentCompletion(ChannelAsyncEventArgs args)
        {
            Client.Tools.RunningInMainThread(() =>
            {
                for (int i = 0; i < networkOutput.Count; i++)
                {
                    networkOutput[i].HandleInactived(this);
                    networkOutput[i].Dispose();
                }
            });
            args.CompletionSource.Completion();
            _socket = null;
            recvieCache = null;
            recv = null;
            waitingSending.Clear();
            networkOutput.Clear();
            networkOutput = null;
        }

        internal void ContentCompletion(ChannelAsyncEventArgs args)
        {
            Client.Tools.RunningInMainThread(() =>
            {
                for (int i = 0; i < networkOutput.Count; i++)
                {
                    networkOutput[i].HandleActived(this);
                }
            });
            args.CompletionSource.Completion();
        }

        private void OnBeginRecvie()
        {
            var args = new ChannelAsyncEventArgs(this);
            args.AcceptSocket = _socket;
            args.SetBuffer(recvieCache, 0, recvieCache.Length);
            _socket.ReceiveAsync(args);
        }

        internal void RecvieData(ChannelAsyncEventArgs args)
        {
            if (args.BytesTransferred <= 0)
            {
                return;
            }
            if (recv_end_index + args.BytesTransferred > recv.Length)
            {
                Client.Console.WriteLine("缓冲池炸了");
                return;
            }
            OnBeginRecvie();
            //拷贝到缓冲区
            System.Array.Copy(args.Buffer, 0, recv, recv_end_index, args.BytesTransferred);//拷贝到缓冲区
            recv_end_index += args.BytesTransferred;
        }

        internal void SendCompletion(ChannelAsyncEventArgs args)
        {
            isSended = false;
            args.CompletionSource.Completion();
            if (waitingSending.Count > 0)
            {
                OnStartSend();
            }
        }

        public void RemoveOutput(Common.IChannelHandler handler)
        {
            networkOutput.Remove(handler);
        }

        public Task WriteAndFlush(object message)
        {
            var buff = serialized.Serialized(message);
            var args = new ChannelAsyncEventArgs(this, new TaskCompletionSource());
            args.SetBuffer(buff.GetRaw(), 0, buff.ReadableBytes());
            args.AcceptSocket = _socket;
            waitingSending.Enqueue(args);
            if (!isSended) //判断是否正在发送
            {
                OnStartSend();
            }
            return args.Task;
        }

        private void OnStartSend()
        {
            isSended = true;
            _socket.SendAsync(waitingSending.Dequeue());// 开始发送
        }

        public void AddOutput(Common.IChannelHandler handler)
        {
            networkOutput.Add(handler);
        }

        public Task<T> WriteAndFlush<T>(object meesage)
        {
            throw new System.NotSupportedException();
        }
    }
}
