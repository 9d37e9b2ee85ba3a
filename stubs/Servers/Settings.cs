// Stand-in servers: the addresses and names they take from the project's own settings (002_Client/Resources/AppConfig.json, and
// SHOOTER's connect server address in 003_Assets/Bundles/main/shooter/config/platform_config_common.json).
using System.IO;
using Newtonsoft.Json.Linq;

namespace Servers
{
    public sealed class Settings
    {
        public string WebApi;
        public string AssetsUrl;
        public string DllName;
        public string[] AotList;
        public int GamePort;

        public static Settings Read(string repoRoot)
        {
            JObject config = JObject.Parse(File.ReadAllText(Path.Combine(repoRoot, "002_Client", "Resources", "AppConfig.json")));
            Settings settings = new Settings { DllName = (string)config["hotfixOptions"]["dllName"], AotList = config["hotfixOptions"]["aotList"].ToObject<string[]>() };
            foreach (JToken a in config["addressOptions"]["addressDatas"])
            {
                if ((bool)a["isOn"] && (string)a["name"] == "webapi")
                {
                    settings.WebApi = (string)a["address"];
                }
            }
            foreach (JToken a in config["hotfixOptions"]["AssetsUrl"])
            {
                if ((bool)a["isOn"] && settings.AssetsUrl == null)
                {
                    settings.AssetsUrl = ((string)a["address"]).TrimEnd('/');
                }
            }
            JObject game = JObject.Parse(File.ReadAllText(Path.Combine(repoRoot, "003_Assets", "Bundles", "main", "shooter", "config", "platform_config_common.json")));
            settings.GamePort = (int)game["port"];
            return settings;
        }
    }
}
