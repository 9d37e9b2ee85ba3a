using System;

namespace ElsaFen.Transport
{
    /// <summary>
    /// 上传配置
    /// </summary>
    [Serializable]
    public class UploadConfig
    {
        /// <summary>
        /// 服务地址(OSS 时为 endpoint)
        /// </summary>
        public string url;

        /// <summary>
        /// 用户ID(OSS 时为 bucket)
        /// </summary>
        public string name;

        /// <summary>
        /// 项目ID(OSS 时为 AccessKeyId)
        /// </summary>
        public string pid;

        /// <summary>
        /// 所属ID(OSS 时为 AccessKeySecret)
        /// </summary>
        public string sid;

        /// <summary>
        /// 授权 token
        /// </summary>
        public string token;

        /// <summary>
        /// 上传服务类型
        /// </summary>
        public Service service;
    }
}
