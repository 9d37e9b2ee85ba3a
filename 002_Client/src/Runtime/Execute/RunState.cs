namespace ElsaFen.Interface
{
    /// <summary>
    /// 任务运行状态
    /// </summary>
    public enum RunState
    {
        /// <summary>
        /// 未开始
        /// </summary>
        None,

        /// <summary>
        /// 运行中
        /// </summary>
        Running,

        /// <summary>
        /// 已完成
        /// </summary>
        Completed,

        /// <summary>
        /// 已取消
        /// </summary>
        Canceled,
    }
}
