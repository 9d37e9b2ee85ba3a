namespace ElsaFen.Transport
{
    /// <summary>
    /// 上传服务类型
    /// </summary>
    public enum Service
    {
        /// <summary>
        /// 自有资源服务(avatar/resource/v1/matter)
        /// </summary>
        Default = 0,

        /// <summary>
        /// 阿里云 OSS
        /// </summary>
        OSS = 1,
    }
}
