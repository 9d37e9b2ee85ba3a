using System.Threading.Tasks;

namespace ElsaFen.Transport.Common
{
    /// <summary>
    /// 网络通道(TCP/WebSocket/KCP)
    /// </summary>
    public interface IChannel
    {
        /// <summary>
        /// 是否已连接
        /// </summary>
        bool IsConnected { get; }

        /// <summary>
        /// 连接
        /// </summary>
        Task Connect();

        /// <summary>
        /// 断开连接
        /// </summary>
        Task Close();

        /// <summary>
        /// 添加消息处理器
        /// </summary>
        void AddOutput(IChannelHandler handler);

        /// <summary>
        /// 移除消息处理器
        /// </summary>
        void RemoveOutput(IChannelHandler handler);

        /// <summary>
        /// 发送消息
        /// </summary>
        Task WriteAndFlush(object message);

        /// <summary>
        /// 发送消息并等待类型为 T 的回复
        /// </summary>
        Task<T> WriteAndFlush<T>(object message);
    }
}
