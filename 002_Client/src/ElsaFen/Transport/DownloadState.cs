namespace ElsaFen.Transport
{
    /// <summary>
    /// 下载状态
    /// </summary>
    public enum DownloadState
    {
        /// <summary>
        /// 未开始
        /// </summary>
        None,

        /// <summary>
        /// 下载中
        /// </summary>
        Process,

        /// <summary>
        /// 失败
        /// </summary>
        Failure,

        /// <summary>
        /// 已完成
        /// </summary>
        Completed,
    }
}
