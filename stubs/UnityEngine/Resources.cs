// Stand-in for Unity's UnityEngine.Resources: loads assets from the Resources folders copied beside the program (prefab text format, JSON settings, text, bytes, blank media).
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        /// <summary>The folders searched, in order; by default the Resources folder beside the program.</summary>
        public static readonly List<string> folders = new List<string> { Path.Combine(AppContext.BaseDirectory, "Resources") };

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            string key = path + "|" + systemTypeInstance.FullName;
            if (cache.TryGetValue(key, out Object hit) && hit)
            {
                return hit;
            }
            foreach (string folder in folders)
            {
                string dir = Path.GetDirectoryName(Path.Combine(folder, path));
                if (!Directory.Exists(dir))
                {
                    continue;
                }
                foreach (string file in Directory.GetFiles(dir, Path.GetFileName(path) + ".*"))
                {
                    if (Path.GetFileNameWithoutExtension(file) != Path.GetFileName(path))
                    {
                        continue;
                    }
                    Object asset = AssetReader.Read(Path.GetFileName(file), File.ReadAllBytes(file), systemTypeInstance);
                    if (asset != null)
                    {
                        cache[key] = asset;
                        return asset;
                    }
                }
            }
            return null;
        }

        public static ResourceRequest LoadAsync<T>(string path) where T : Object
        {
            return LoadAsync(path, typeof(T));
        }

        public static ResourceRequest LoadAsync(string path)
        {
            return LoadAsync(path, typeof(Object));
        }

        public static ResourceRequest LoadAsync(string path, Type type)
        {
            // The asset is loaded at once, before the call returns; the request only reports
            // isDone from the next frame on. Unity loads in the background and fills asset when
            // the load ends.
            ResourceRequest request = new ResourceRequest(Load(path, type));
            return request;
        }

        /// <summary>
        /// Does nothing here, unlike Unity, which frees the asset's loaded data.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload)
        {
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            AsyncOperation op = new AsyncOperation();
            // Nothing is unloaded and the operation comes back already done, whereas Unity frees
            // unreferenced assets over the following frames.
            op.SetDone();
            return op;
        }
    }

    public class ResourceRequest : AsyncOperation
    {
        private readonly Object _asset;
        private readonly int readyFrame = Time.frameCount + 1;

        internal ResourceRequest(Object asset)
        {
            _asset = asset;
        }

        public override bool isDone => Time.frameCount >= readyFrame;
        public Object asset => _asset;
    }

    /// <summary>Turns a file's bytes into an asset of the asked type, by extension.</summary>
    internal static class AssetReader
    {
        internal static Object Read(string fileName, byte[] bytes, Type type)
        {
            string ext = Path.GetExtension(fileName).ToLowerInvariant();
            string name = Path.GetFileNameWithoutExtension(fileName);
            if (ext == ".bytes" && name.Contains('.'))
            {
                name = Path.GetFileNameWithoutExtension(name);
            }
            Object asset = null;
            if (ext == ".prefab")
            {
                asset = PrefabParser.Parse(name, System.Text.Encoding.UTF8.GetString(bytes));
            }
            else if (typeof(ScriptableObject).IsAssignableFrom(type) && type != typeof(ScriptableObject))
            {
                asset = (Object)JsonConvert.DeserializeObject(System.Text.Encoding.UTF8.GetString(bytes), type);
            }
            else if (ext == ".png" || ext == ".jpg" || ext == ".tga")
            {
                // Every image becomes a blank 1×1 texture or sprite whatever the file holds,
                // unlike Unity, which gives the image's real pixels and size.
                asset = type == typeof(Sprite) ? Sprite.Create(new Texture2D(1, 1) { name = name }, new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f)) : new Texture2D(1, 1);
            }
            else if (ext == ".wav" || ext == ".mp3" || ext == ".ogg")
            {
                asset = new AudioClip();
            }
            else if (ext == ".ttf" || ext == ".otf")
            {
                asset = new Font();
            }
            else
            {
                asset = new TextAsset(bytes);
            }
            if (asset != null && !type.IsInstanceOfType(asset))
            {
                if (asset is GameObject go && typeof(Component).IsAssignableFrom(type))
                {
                    return go.GetComponent(type);
                }
                return null;
            }
            asset.name = name;
            return asset;
        }
    }
}
