namespace ElsaFen.Subscribes
{
    /// <summary>
    /// 事件订阅者
    /// </summary>
    public interface ISubscribe
    {
        /// <summary>
        /// 执行订阅，args 为事件数据
        /// </summary>
        void Execute(object args);
    }
}
