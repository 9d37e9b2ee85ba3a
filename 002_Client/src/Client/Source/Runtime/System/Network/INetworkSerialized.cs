namespace ElsaFen
{
    /// <summary>
    /// 网络消息序列化器(需要无参构造)
    /// </summary>
    public interface INetworkSerialized
    {
        /// <summary>
        /// 消息转字节
        /// </summary>
        ByteBuf Serialized(object message);

        /// <summary>
        /// 字节转消息
        /// </summary>
        object Deserialized(ByteBuf buffer);
    }
}
