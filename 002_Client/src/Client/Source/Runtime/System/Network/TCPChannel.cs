/*
 * Runs one TCP connection on SocketAsyncEventArgs: Connect posts an async connect, and a
 * successful connect starts a receive loop that keeps one receive outstanding at a time. Each
 * receive is appended to a large accumulation buffer, then cut into messages by the serializer and
 * delivered to the registered handlers on the main thread. Sends are serialized into a queue
 * guarded by a lock, with at most one SendAsync in flight. The first disconnect, from Close or a
 * failed receive, detaches the handlers, closes the socket and clears the queue.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;

namespace ElsaFen.Transport.TCP
{
    /// <summary>
    /// Routes each completed socket operation back to its channel by LastOperation.
    /// </summary>
    internal class ChannelAsyncEventArgs : SocketAsyncEventArgs
    {
        private TCPChannel channel;
        public Task Task { get; set; }
        public TaskCompletionSource CompletionSource { get; set; }

        public ChannelAsyncEventArgs(TCPChannel channel)
        {
            this.channel = channel;
        }

        /// <summary>
        /// Exposes the completion source's Task so Connect, Close and WriteAndFlush can return it
        /// directly.
        /// </summary>
        public ChannelAsyncEventArgs(TCPChannel channel, TaskCompletionSource taskCompletionSource)
        {
            this.channel = channel;
            Task = taskCompletionSource.Task;
            CompletionSource = taskCompletionSource;
        }


        /// <summary>
        /// Runs only when an operation completes asynchronously; when an *Async call returns false,
        /// the caller invokes the same channel method itself, so both paths converge.
        /// </summary>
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
        /// <summary>
        /// recv accumulates up to 10 MB of unparsed bytes, and recvieCache is the 10 KB buffer each
        /// receive writes into before being copied across.
        /// </summary>
        private byte[] recv = new byte[1024 * 1024 * 10];
        private byte[] recvieCache = new byte[1024 * 10];
        private ushort port;
        private string address;
        private Socket _socket;
        /// <summary>
        /// True while a SendAsync is in flight; it is read and written only under the
        /// waitingSending lock.
        /// </summary>
        private bool isSended;
        /// <summary>
        ///  收到缓冲区 尾部偏移
        /// </summary>
        private int recv_end_index;

        private INetworkSerialized serialized;

        public bool IsConnected => _socket != null && _socket.Connected;

        public TCPChannel(string address, ushort port, INetworkSerialized serialized)
        {
            this.port = port;
            this.address = address;
            this.serialized = serialized;
        }

        public Task Close()
        {
            if (!IsConnected)
            {
                return Task.CompletedTask;
            }
            var args = new ChannelAsyncEventArgs(this, new TaskCompletionSource());
            args.AcceptSocket = _socket;
            if (!_socket.DisconnectAsync(args))
            {
                DisConntentCompletion(args);
            }
            return args.Task;
        }

        public Task Connect()
        {
            var args = new ChannelAsyncEventArgs(this, new TaskCompletionSource());
            var endPoint = new IPEndPoint(IPAddress.Parse(address), port);
            // The socket is reused if present; after a disconnect it is null, so reconnecting
            // builds a fresh one.
            if (_socket == null)
            {
                _socket = new Socket(endPoint.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
            }
            args.RemoteEndPoint = endPoint;
            args.AcceptSocket = _socket;
            if (!_socket.ConnectAsync(args))
            {
                ContentCompletion(args);
            }
            return args.Task;
        }

        internal void DisConntentCompletion(ChannelAsyncEventArgs args)
        {
            OnInactived();
            args.CompletionSource.Completion();
        }

        /// <summary>
        /// 连接断开(主动关闭或对端断开), 只通知一次
        /// </summary>
        private void OnInactived()
        {
            // The swap lets only the first caller proceed, so Close and a failed receive racing
            // each other notify handlers once; afterwards networkOutput stays null.
            var handlers = Interlocked.Exchange(ref networkOutput, null);
            if (handlers == null)
            {
                return;
            }
            Client.Tools.RunningInMainThread(() =>
            {
                for (int i = 0; i < handlers.Count; i++)
                {
                    handlers[i].HandleInactived(this);
                    handlers[i].Dispose();
                }
            });
            // Uses the same lock as WriteAndFlush and SendCompletion, so no send starts while the
            // socket is being closed and the queue emptied.
            lock (waitingSending)
            {
                _socket?.Close();
                _socket = null;
                waitingSending.Clear();
            }
        }

        private void Notify(Action<Common.IChannelHandler> action)
        {
            // Snapshots the list reference; once it is null after inactivation, the loop runs zero
            // times.
            var handlers = networkOutput;
            Client.Tools.RunningInMainThread(() =>
            {
                for (int i = 0; handlers != null && i < handlers.Count; i++)
                {
                    action(handlers[i]);
                }
            });
        }

        internal void ContentCompletion(ChannelAsyncEventArgs args)
        {
            // A failed connect reports HandleException and still completes the task normally; no
            // receive is started.
            if (args.SocketError != SocketError.Success)
            {
                var ex = new SocketException((int)args.SocketError);
                Notify(handler => handler.HandleException(this, ex));
                args.CompletionSource.Completion();
                return;
            }
            Notify(handler => handler.HandleActived(this));
            // The receive loop is armed before the Connect task completes.
            OnBeginRecvie();
            args.CompletionSource.Completion();
        }

        private void OnBeginRecvie()
        {
            var args = new ChannelAsyncEventArgs(this);
            args.AcceptSocket = _socket;
            // Every receive writes from offset 0 of recvieCache, which is why RecvieData copies
            // from offset 0 of args.Buffer.
            args.SetBuffer(recvieCache, 0, recvieCache.Length);
            try
            {
                if (!_socket.ReceiveAsync(args))
                {
                    RecvieData(args);
                }
            }
            catch (Exception) // 通道已关闭
            {
                OnInactived();
            }
        }

        internal void RecvieData(ChannelAsyncEventArgs args)
        {
            // Zero bytes means the peer closed the connection gracefully.
            if (args.BytesTransferred <= 0 || args.SocketError != SocketError.Success)
            {
                OnInactived(); // 对端断开
                return;
            }
            // When the new bytes would overflow recv, it logs and returns before OnBeginRecvie, so
            // no further receive is posted.
            if (recv_end_index + args.BytesTransferred > recv.Length)
            {
                Client.Console.WriteLine("缓冲池炸了");
                return;
            }
            //拷贝到缓冲区
            System.Array.Copy(args.Buffer, 0, recv, recv_end_index, args.BytesTransferred);//拷贝到缓冲区
            recv_end_index += args.BytesTransferred;
            // Parsing before re-arming keeps recv and recv_end_index touched by one receive at a
            // time.
            OnParse();
            OnBeginRecvie();
        }

        /// <summary>
        /// 解析缓冲区中的完整消息, 不完整的留在缓冲区头部等待后续数据
        /// </summary>
        private void OnParse()
        {
            // Parses a copy of the filled region. remain is updated only after a successful read,
            // so bytes consumed by a failed partial attempt are not lost. Example: with 30 bytes
            // holding a 12-byte message and 18 stray bytes, the first pass leaves remain 18, the
            // second pass throws, and those 18 bytes move to offset 0 with recv_end_index set to
            // 18.
            var buff = new ByteBuf(recv.AsSpan(0, recv_end_index).ToArray());
            int remain = buff.ReadableBytes();
            while (remain > 0)
            {
                object message;
                try
                {
                    message = serialized.Deserialized(buff);
                }
                catch (IndexOutOfRangeException) // 消息不完整
                {
                    message = null;
                }
                if (message == null)
                {
                    break;
                }
                remain = buff.ReadableBytes();
                // message is declared inside the loop, so each queued callback captures its own
                // message.
                Notify(handler => handler.HandleReceive(this, message));
            }
            System.Array.Copy(recv, recv_end_index - remain, recv, 0, remain);
            recv_end_index = remain;
        }

        internal void SendCompletion(ChannelAsyncEventArgs args)
        {
            args.CompletionSource.Completion();
            lock (waitingSending) // 发送完成在socket线程, 写入在主线程
            {
                isSended = false;
                if (waitingSending.Count > 0)
                {
                    // Starting the next send while still holding the lock keeps the messages in
                    // order.
                    OnStartSend();
                }
            }
        }

        public void RemoveOutput(Common.IChannelHandler handler)
        {
            networkOutput?.Remove(handler);
        }

        public Task WriteAndFlush(object message)
        {
            var buff = serialized.Serialized(message);
            var args = new ChannelAsyncEventArgs(this, new TaskCompletionSource());
            args.SetBuffer(buff.GetRaw(), 0, buff.ReadableBytes());
            args.AcceptSocket = _socket;
            lock (waitingSending)
            {
                // Enqueues first and starts only when idle, so messages leave in call order.
                waitingSending.Enqueue(args);
                if (!isSended) //判断是否正在发送
                {
                    OnStartSend();
                }
            }
            return args.Task;
        }

        /// <summary>
        /// Callers must hold the waitingSending lock. When the socket is not connected, only the
        /// dequeued message's task is faulted.
        /// </summary>
        private void OnStartSend()
        {
            var args = waitingSending.Dequeue();
            if (!IsConnected) // 未连接或已断开
            {
                args.CompletionSource.TrySetException(new SocketException((int)SocketError.NotConnected));
                return;
            }
            isSended = true;
            if (!_socket.SendAsync(args))// 开始发送
            {
                // A synchronous completion calls SendCompletion directly, which re-enters the lock
                // (Monitor is reentrant) and may start the next send recursively.
                SendCompletion(args);
            }
        }

        public void AddOutput(Common.IChannelHandler handler)
        {
            networkOutput.Add(handler);
        }

        public Task<T> WriteAndFlush<T>(object meesage)
        {
            // Typed request and response is not available on TCP channels.
            throw new System.NotSupportedException();
        }
    }
}
