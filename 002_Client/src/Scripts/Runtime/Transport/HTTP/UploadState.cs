namespace ElsaFen.Transport
{
    /// <summary>
    /// 上传状态
    /// </summary>
    public enum UploadState
    {
        /// <summary>
        /// 未完成
        /// </summary>
        None,

        /// <summary>
        /// 上传成功
        /// </summary>
        Successfuly,

        /// <summary>
        /// 上传失败
        /// </summary>
        Failurefuly,
    }
}
