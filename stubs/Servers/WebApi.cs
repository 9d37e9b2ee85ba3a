// Stand-in for the web api: POST getplatformversion answers {"status":100,"message":"[...]"} from the server's own data file
// (platform id, version, download address), read on each request; the client compares the version with Application.version.
// GET gonggao/ID answers the text of announcement ID (data/gonggao/ID.txt beside the version data), the page SetPanel loads.
using System.IO;
using System.Net;
using System.Text;
using Newtonsoft.Json.Linq;

namespace Servers
{
    public sealed class WebApi
    {
        private readonly string versionData;

        public WebApi(string versionData)
        {
            this.versionData = versionData;
        }

        public (int, byte[]) Handle(HttpListenerRequest request)
        {
            if (request.HttpMethod == "GET" && request.Url.AbsolutePath.Contains("/gonggao/"))
            {
                string page = Path.Combine(Path.GetDirectoryName(versionData), "gonggao", Path.GetFileName(request.Url.AbsolutePath) + ".txt");
                return File.Exists(page) ? (200, File.ReadAllBytes(page)) : (404, Encoding.UTF8.GetBytes("not found"));
            }
            if (request.HttpMethod != "POST" || !request.Url.AbsolutePath.EndsWith("/getplatformversion"))
            {
                return (404, Encoding.UTF8.GetBytes("not found"));
            }
            string body = new StreamReader(request.InputStream).ReadToEnd();
            JObject reply;
            if (!JObject.Parse(body).ContainsKey("platform"))
            {
                reply = new JObject { ["status"] = 400, ["message"] = "platform is required" };
            }
            else
            {
                reply = new JObject { ["status"] = 100, ["message"] = JArray.Parse(File.ReadAllText(versionData)).ToString(Newtonsoft.Json.Formatting.None) };
            }
            return (200, Encoding.UTF8.GetBytes(reply.ToString(Newtonsoft.Json.Formatting.None)));
        }
    }
}
