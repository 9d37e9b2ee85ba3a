// Stand-in for Unity's bundle build and the CDN: packs each <part>/Bundles/<module>/<bundle>/ folder into a bundle (a zip whose
// comment is the bundle's name), adds the hotfix assembly (and the AOT list's .bytes) to the main module's bundle, writes
// <module>_files.data (the JSON list of PackageInfo) and serves them under AssetsUrl/<platform>/. A PUT anywhere under AssetsUrl
// stores its body at that path (the upload link of the web api's matter service, and the Aliyun OSS stand-in's objects), and a
// GET of that path gives it back.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;

namespace Servers
{
    public sealed class AssetServer
    {
        public const string Platform = "window";
        private static readonly DateTimeOffset stamp = new DateTimeOffset(2000, 1, 1, 0, 0, 0, TimeSpan.Zero);
        private readonly Dictionary<string, byte[]> files = new Dictionary<string, byte[]>();
        private readonly Dictionary<string, byte[]> stored = new Dictionary<string, byte[]>();
        private readonly string prefix;

        /// <summary>AssetsUrl, without the trailing slash.</summary>
        public readonly string Url;

        public AssetServer(string repoRoot, Settings settings, string dllFolder)
        {
            Url = settings.AssetsUrl;
            prefix = new Uri(settings.AssetsUrl + "/" + Platform + "/").AbsolutePath;
            var modules = new SortedDictionary<string, SortedDictionary<string, SortedDictionary<string, byte[]>>>();
            foreach (string part in new[] { "001_part", "002_Client", "003_Assets" })
            {
                string bundles = Path.Combine(repoRoot, part, "Bundles");
                if (!Directory.Exists(bundles))
                {
                    continue;
                }
                foreach (string moduleDir in Directory.GetDirectories(bundles))
                {
                    foreach (string bundleDir in Directory.GetDirectories(moduleDir))
                    {
                        var entries = Bundle(modules, Path.GetFileName(moduleDir), Path.GetFileName(bundleDir));
                        foreach (string file in Directory.GetFiles(bundleDir, "*", SearchOption.AllDirectories))
                        {
                            entries[Path.GetRelativePath(bundleDir, file).Replace('\\', '/')] = File.ReadAllBytes(file);
                        }
                    }
                }
            }
            string main = MainModule(repoRoot);
            var mainBundle = Bundle(modules, main, main);
            string dll = Path.Combine(dllFolder, Path.GetFileNameWithoutExtension(settings.DllName));
            if (File.Exists(dll))
            {
                mainBundle[settings.DllName] = File.ReadAllBytes(dll);
            }
            else
            {
                Console.WriteLine($"no hotfix assembly at {dll}");
            }
            foreach (string aot in settings.AotList)
            {
                mainBundle[aot + ".bytes"] = File.ReadAllBytes(Path.Combine(dllFolder, aot));
            }
            foreach (var module in modules)
            {
                var list = new List<object>();
                foreach (var bundle in module.Value)
                {
                    // Each bundle is served as a zip archive of its folder's files, with the
                    // bundle's name as the archive comment, whereas Unity's BuildPipeline writes
                    // asset bundles in Unity's own bundle format rather than as zip archives.
                    byte[] zip = Zip(bundle.Key, bundle.Value);
                    files[bundle.Key] = zip;
                    list.Add(new { crc = BitConverter.ToUInt32(MD5.HashData(zip), 0), version = 1u, length = (long)zip.Length, name = bundle.Key, module = module.Key, files = bundle.Value.Keys.ToList(), dependencies = new List<string>() });
                }
                files[module.Key + "_files.data"] = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(list));
            }
        }

        private static string MainModule(string repoRoot)
        {
            var config = Newtonsoft.Json.Linq.JObject.Parse(File.ReadAllText(Path.Combine(repoRoot, "002_Client", "Resources", "AppConfig.json")));
            return (string)config["gameOptions"]["mainPackageName"];
        }

        private static SortedDictionary<string, byte[]> Bundle(SortedDictionary<string, SortedDictionary<string, SortedDictionary<string, byte[]>>> modules, string module, string bundle)
        {
            if (!modules.TryGetValue(module, out var bundles))
            {
                modules[module] = bundles = new SortedDictionary<string, SortedDictionary<string, byte[]>>();
            }
            if (!bundles.TryGetValue(bundle, out var entries))
            {
                bundles[bundle] = entries = new SortedDictionary<string, byte[]>(StringComparer.Ordinal);
            }
            return entries;
        }

        private static byte[] Zip(string name, SortedDictionary<string, byte[]> entries)
        {
            using MemoryStream ms = new MemoryStream();
            using (ZipArchive zip = new ZipArchive(ms, ZipArchiveMode.Create, true))
            {
                zip.Comment = name;
                foreach (var entry in entries)
                {
                    ZipArchiveEntry e = zip.CreateEntry(entry.Key, CompressionLevel.Optimal);
                    e.LastWriteTime = stamp;
                    using Stream s = e.Open();
                    s.Write(entry.Value, 0, entry.Value.Length);
                }
            }
            return ms.ToArray();
        }

        public (int, byte[]) Handle(HttpListenerRequest request)
        {
            string path = request.Url.AbsolutePath;
            if (request.HttpMethod == "PUT")
            {
                using MemoryStream ms = new MemoryStream();
                request.InputStream.CopyTo(ms);
                stored[path] = ms.ToArray();
                return (200, Encoding.UTF8.GetBytes("stored"));
            }
            if (request.HttpMethod == "GET" && (stored.TryGetValue(path, out byte[] body) || path.StartsWith(prefix) && files.TryGetValue(path.Substring(prefix.Length), out body)))
            {
                return (200, body);
            }
            return (404, Encoding.UTF8.GetBytes("not found"));
        }

        /// <summary>What a PUT stored at that address (an absolute url under AssetsUrl), or null.</summary>
        public byte[] Stored(string url)
        {
            return stored.TryGetValue(new Uri(url).AbsolutePath, out byte[] body) ? body : null;
        }

        /// <summary>Deletes what a PUT stored at that address.</summary>
        public void Delete(string url)
        {
            stored.Remove(new Uri(url).AbsolutePath);
        }
    }
}
