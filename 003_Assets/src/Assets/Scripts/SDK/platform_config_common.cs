using System.Collections.Generic;
using ElsaFen;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace SHOOTER
{
    /// <summary>
    /// 平台配置: 平台名(登录时上报, "test", "android_ixsalin", "ios_ixsalin"...)和调试开关.
    /// 连同连接服务器的地址和公告列表, 随 shooter 资源包发布在 config/platform_config_common.json.
    /// </summary>
    public static class platform_config_common
    {
        /// <summary>
        /// 设置文件(资源包里的资源名).
        /// </summary>
        public const string FILE = "platform_config_common.json";

        public static string m_platform = "test";

        /// <summary>
        /// 调试时每 2 秒向服务器校验数据.
        /// </summary>
        public static bool m_debug = false;

        /// <summary>
        /// 从资源包读设置: 连接服务器地址(self.host / self.port), 平台名, 调试开关.
        /// </summary>
        public static void Load()
        {
            TextAsset asset = Client.Resource.LoadAsset<TextAsset>(FILE);
            if (asset == null)
            {
                Debug.LogError("platform_config_common: no " + FILE);
                return;
            }
            Apply(asset.text);
        }

        /// <summary>
        /// 按设置文件的文本设置; 文件里没有的项保持原值.
        /// </summary>
        public static void Apply(string json)
        {
            JObject config = JObject.Parse(json);
            self.host = (string)config["host"] ?? self.host;
            self.port = (int?)config["port"] ?? self.port;
            m_platform = (string)config["m_platform"] ?? m_platform;
            m_debug = (bool?)config["m_debug"] ?? m_debug;
            self.gonggao = config["gonggao"]?.ToObject<List<Dictionary<string, string>>>() ?? self.gonggao;
        }
    }
}
