namespace ElsaFen
{
    /// <summary>
    /// 自定义文本序列化(Config 在 json 反序列化失败时使用)
    /// </summary>
    public interface ISerializeble
    {
        /// <summary>
        /// 从文本读取，成功返回 true
        /// </summary>
        bool Deserialized(string text);

        /// <summary>
        /// 写成文本
        /// </summary>
        string Serialized();
    }
}
