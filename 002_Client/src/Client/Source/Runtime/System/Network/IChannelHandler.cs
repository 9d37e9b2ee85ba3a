using System;

namespace ElsaFen.Transport.Common
{
    /// <summary>
    /// 通道消息处理器(在主线程回调)
    /// </summary>
    public interface IChannelHandler : IDisposable
    {
        /// <summary>
        /// 连接成功
        /// </summary>
        void HandleActived(IChannel channel);

        /// <summary>
        /// 连接断开
        /// </summary>
        void HandleInactived(IChannel channel);

        /// <summary>
        /// 发生异常
        /// </summary>
        void HandleException(IChannel channel, Exception ex);

        /// <summary>
        /// 收到消息(已反序列化)
        /// </summary>
        void HandleReceive(IChannel channel, object message);
    }
}
