/*
 * Wraps a websocket-sharp client as a channel. Connect creates a new socket, hooks its open,
 * error, message and close events, and returns a task completed by the open or close event.
 * Incoming messages are deserialized on the main thread. A reply whose type has pending
 * WriteAndFlush<T> callers resolves the oldest of them, and every other message goes to all
 * handlers. taskCompletionSource is non-null only while connecting, which is how a close is
 * classified as a failed connect or a disconnect.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using WebSocketSharp;
namespace ElsaFen.Transport.Web
{

    public sealed class WebSocket : Common.IChannel
    {

        private List<Common.IChannelHandler> handlers = new List<Common.IChannelHandler>();
        /// <summary>
        /// Maps a reply type to the callbacks of pending typed requests, oldest first.
        /// </summary>
        private readonly Dictionary<Type, Queue<Action<object>>> waitingList = new Dictionary<Type, Queue<Action<object>>>();
        private WebSocketSharp.WebSocket _websocket;
        private string url;
        private INetworkSerialized serialized;

        public bool IsConnected => _websocket != null && _websocket.IsAlive;

        private TaskCompletionSource taskCompletionSource;

        /// <summary>
        /// create a web socket link
        /// </summary>
        /// <param name="url">server url</param>
        /// <param name="serialized">serialized</param>
        public WebSocket(string url, INetworkSerialized serialized)
        {
            this.url = url;
            this.serialized = serialized;
        }

        public void AddOutput(Common.IChannelHandler handler)
        {
            handlers.Add(handler);
        }

        public void RemoveOutput(Common.IChannelHandler handler)
        {
            handlers.Remove(handler);
        }
        public Task Close()
        {
            _websocket.Close();
            // The close itself runs synchronously; OnWebSocketClosed then notifies the handlers.
            return Task.CompletedTask;
        }
        public Task Connect()
        {
            taskCompletionSource = new TaskCompletionSource();
            // Captured before connecting because the open or close handler may null the field
            // before Connect returns.
            var task = taskCompletionSource.Task;
            _websocket = new WebSocketSharp.WebSocket(url);
            _websocket.OnOpen += OnConnectCompletion;
            _websocket.OnError += OnWebSocketCrashErrord;
            _websocket.OnMessage += OnWebSocketRecvied;
            _websocket.OnClose += OnWebSocketClosed;
            _websocket.Connect();
            return task;
        }

        private void OnWebSocketClosed(object sender, CloseEventArgs e)
        {
            // 未连接成功就关闭: 连接失败
            var connecting = taskCompletionSource;
            // Cleared so that a later close is treated as an inactivation rather than a connect
            // failure.
            taskCompletionSource = null;
            connecting.Completion();
            Client.Tools.RunningInMainThread(() =>
            {
                for (int i = 0; i < handlers.Count; i++)
                {
                    if (connecting != null)
                    {
                        handlers[i].HandleException(this, new Exception(e.Reason));
                    }
                    else
                    {
                        handlers[i].HandleInactived(this);
                    }
                }
            });
        }

        private void OnWebSocketRecvied(object sender, MessageEventArgs e)
        {
            Client.Tools.RunningInMainThread(() =>
            {
                var message = serialized.Deserialized(new ByteBuf(e.RawData));
                var key = message.GetType();
                if (waitingList.TryGetValue(key, out var actions)) // 同类型的回复按请求的顺序交给各自的请求
                {
                    // A matched reply resolves only the waiter and skips the handlers; the empty
                    // queue is then removed. Example: two LoginResp requests queue A then B, and
                    // the first reply resolves A while the second resolves B and removes the key.
                    actions.Dequeue()(message);
                    if (actions.Count == 0)
                    {
                        waitingList.Remove(key);
                    }
                    return;
                }
                for (int i = 0; i < handlers.Count; i++)
                {
                    handlers[i].HandleReceive(this, message);
                }
            });
        }

        private void OnWebSocketCrashErrord(object sender, ErrorEventArgs e)
        {
            Client.Tools.RunningInMainThread(() =>
            {
                for (int i = 0; i < handlers.Count; i++)
                {
                    handlers[i].HandleException(this, e.Exception);
                }
            });
        }

        private void OnConnectCompletion(object sender, EventArgs e)
        {
            Client.Tools.RunningInMainThread(() =>
            {
                for (int i = 0; i < handlers.Count; i++)
                {
                    handlers[i].HandleActived(this);
                }
            });
            // Nulling the field marks the connection as open for OnWebSocketClosed.
            taskCompletionSource.Completion();
            taskCompletionSource = null;
        }

        public Task WriteAndFlush(object message)
        {
            var buffer = serialized.Serialized(message);
            // websocket-sharp 的 SendAsync 使用委托的 BeginInvoke, .NET 上不支持: 同步发送
            _websocket.Send(buffer.GetRaw().AsSpan(0, buffer.ReadableBytes()).ToArray());
            return Task.CompletedTask;
        }

        public Task<T> WriteAndFlush<T>(object meesage)
        {
            var completionSource = new TaskCompletionSource<T>();
            // The waiter is registered before sending, so the reply cannot arrive first. Matching
            // uses only the type T, so any incoming message of that type resolves it.
            if (waitingList.ContainsKey(typeof(T)))
            {
                waitingList[typeof(T)].Enqueue((object args) => { completionSource.SetResult((T)args); });
            }
            else
            {
                waitingList[typeof(T)] = new Queue<Action<object>>(new Action<object>[] { (object args) => { completionSource.SetResult((T)args); } });
            }
            WriteAndFlush(meesage);
            return completionSource.Task;
        }
    }

}
