// Stand-in for the web api: POST getplatformversion answers {"status":100,"message":"[...]"} from the server's own data file
// (platform id, version, download address), read on each request; the client compares the version with Application.version.
// GET gonggao/ID answers the text of announcement ID (data/gonggao/ID.txt of the servers), the page SetPanel loads.
// The upload (matter) service that an UploadConfig of service Default names: POST avatar/resource/v1/matter/delete/, create/
// (its reply names the upload link on the asset server, and the headers to send with it) and done?name= (the stored bytes
// must match the hash and size given to create). Each takes the uploader from its userid header.
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json.Linq;

namespace Servers
{
    public sealed class WebApi
    {
        private const string MatterPath = "/avatar/resource/v1/matter/";
        private readonly string versionData;
        private readonly AssetServer assets;
        private readonly Dictionary<string, Matter> matters = new Dictionary<string, Matter>();

        private sealed class Matter
        {
            public string owner;
            public string hash;
            public long size;
        }

        public WebApi(string versionData, AssetServer assets)
        {
            this.versionData = versionData;
            this.assets = assets;
        }

        public (int, byte[]) Handle(HttpListenerRequest request)
        {
            string path = request.Url.AbsolutePath;
            if (request.HttpMethod == "GET" && path.Contains("/gonggao/"))
            {
                string page = Path.Combine(System.AppContext.BaseDirectory, "data", "gonggao", Path.GetFileName(path) + ".txt");
                return File.Exists(page) ? (200, File.ReadAllBytes(page)) : (404, Encoding.UTF8.GetBytes("not found"));
            }
            if (request.HttpMethod != "POST" || !path.EndsWith("/getplatformversion") && !path.Contains(MatterPath))
            {
                return (404, Encoding.UTF8.GetBytes("not found"));
            }
            string body = new StreamReader(request.InputStream).ReadToEnd();
            if (path.Contains(MatterPath))
            {
                return HandleMatter(request, path.Substring(path.IndexOf(MatterPath) + MatterPath.Length), body);
            }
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

        private (int, byte[]) HandleMatter(HttpListenerRequest request, string action, string body)
        {
            string owner = request.Headers["userid"];
            if (string.IsNullOrEmpty(owner))
            {
                return Reply(401, "userid is required");
            }
            if (action == "done")
            {
                string name = request.QueryString["name"];
                if (name == null || !matters.TryGetValue(name, out Matter matter) || matter.owner != owner)
                {
                    return Reply(404, "no such matter: " + name);
                }
                byte[] data = assets.Stored(UpLink(name));
                if (data == null || data.Length != matter.size || System.Convert.ToHexString(MD5.HashData(data)).ToLowerInvariant() != matter.hash)
                {
                    return Reply(409, "the uploaded bytes do not match the matter: " + name);
                }
                return Reply(200, name);
            }
            JObject form = JObject.Parse(body);
            string file = (string)form["name"];
            if (action == "delete/")
            {
                matters.Remove(file);
                assets.Delete(UpLink(file));
                return Reply(200, file);
            }
            if (action == "create/")
            {
                matters[file] = new Matter { owner = owner, hash = (string)form["hash"], size = (long)form["size"] };
                JObject data = new JObject { ["up_link"] = UpLink(file), ["headers"] = new JObject { ["Content-Type"] = new JArray((string)form["content_type"]) } };
                return (200, Encoding.UTF8.GetBytes(new JObject { ["status"] = 100, ["data"] = data }.ToString(Newtonsoft.Json.Formatting.None)));
            }
            return Reply(404, "not found");
        }

        private string UpLink(string name)
        {
            return assets.Url + "/matter/" + name;
        }

        private static (int, byte[]) Reply(int status, string message)
        {
            JObject reply = new JObject { ["status"] = status == 200 ? 100 : status, ["message"] = message };
            return (status, Encoding.UTF8.GetBytes(reply.ToString(Newtonsoft.Json.Formatting.None)));
        }
    }
}
