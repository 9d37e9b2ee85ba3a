namespace SHOOTER
{
    /// <summary>
    /// 平台配置: 平台名(登录时上报, "test", "android_ixsalin", "ios_ixsalin"...)和调试开关.
    /// </summary>
    public static class platform_config_common
    {
        public static string m_platform = "test";

        /// <summary>
        /// 调试时每 2 秒向服务器校验数据.
        /// </summary>
        public static bool m_debug = false;
    }
}
