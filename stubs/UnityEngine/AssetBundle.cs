// Stand-in for Unity's UnityEngine.AssetBundle: a zip archive whose entries are its assets by name; the archive comment holds the bundle's name.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        private static readonly List<AssetBundle> loaded = new List<AssetBundle>();
        private readonly Dictionary<string, byte[]> entries = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static AssetBundle LoadFromMemory(byte[] binary)
        {
            return LoadFromMemory(binary, 0);
        }

        /// <summary>
        /// The crc argument is ignored here, so no checksum is verified; Unity compares a non-zero
        /// crc with the bundle's data and fails the load when they differ.
        /// </summary>
        public static AssetBundle LoadFromMemory(byte[] binary, uint crc)
        {
            AssetBundle bundle = new AssetBundle();
            using (ZipArchive zip = new ZipArchive(new MemoryStream(binary), ZipArchiveMode.Read))
            {
                bundle.name = zip.Comment;
                foreach (ZipArchiveEntry entry in zip.Entries)
                {
                    if (entry.FullName.EndsWith("/"))
                    {
                        continue;
                    }
                    using (Stream s = entry.Open())
                    using (MemoryStream ms = new MemoryStream())
                    {
                        s.CopyTo(ms);
                        bundle.entries[entry.FullName] = ms.ToArray();
                    }
                }
            }
            if (loaded.Exists(b => b.name == bundle.name && !string.IsNullOrEmpty(b.name)))
            {
                Debug.LogError($"The AssetBundle '{bundle.name}' can't be loaded because another AssetBundle with the same files is already loaded.");
                return null;
            }
            loaded.Add(bundle);
            return bundle;
        }

        public static AssetBundleCreateRequest LoadFromMemoryAsync(byte[] binary)
        {
            return LoadFromMemoryAsync(binary, 0);
        }

        /// <summary>
        /// The bundle is read in full before this returns, and the request reports isDone from the
        /// next frame on; Unity loads the bundle in the background while the request is pending.
        /// </summary>
        public static AssetBundleCreateRequest LoadFromMemoryAsync(byte[] binary, uint crc)
        {
            AssetBundle bundle = null;
            try
            {
                bundle = LoadFromMemory(binary, crc);
            }
            catch (InvalidDataException ex)
            {
                Debug.LogError($"Failed to decompress data for the AssetBundle: {ex.Message}");
            }
            return new AssetBundleCreateRequest(bundle);
        }

        /// <summary>
        /// A missing or unreadable file makes File.ReadAllBytes throw here, whereas Unity's
        /// LoadFromFile logs an error and returns null.
        /// </summary>
        public static AssetBundle LoadFromFile(string path)
        {
            return LoadFromMemory(File.ReadAllBytes(path));
        }

        public static AssetBundle[] GetAllLoadedAssetBundles()
        {
            return loaded.ToArray();
        }

        private string Resolve(string assetName)
        {
            if (entries.ContainsKey(assetName))
            {
                return assetName;
            }
            foreach (string key in entries.Keys)
            {
                string file = Path.GetFileName(key);
                if (string.Equals(file, assetName, StringComparison.OrdinalIgnoreCase)
                    || string.Equals(Path.GetFileNameWithoutExtension(file), assetName, StringComparison.OrdinalIgnoreCase)
                    || string.Equals(Path.ChangeExtension(key, null), assetName, StringComparison.OrdinalIgnoreCase))
                {
                    return key;
                }
            }
            return null;
        }

        public bool Contains(string name)
        {
            return Resolve(name) != null;
        }

        public string[] GetAllAssetNames()
        {
            return new List<string>(entries.Keys).ToArray();
        }

        public Object LoadAsset(string name)
        {
            return LoadAsset(name, typeof(Object));
        }

        public T LoadAsset<T>(string name) where T : Object
        {
            return LoadAsset(name, typeof(T)) as T;
        }

        public Object LoadAsset(string name, Type type)
        {
            string key = Resolve(name);
            if (key == null)
            {
                return null;
            }
            if (!assets.TryGetValue(key + "|" + type.FullName, out Object asset) || !asset)
            {
                asset = AssetReader.Read(Path.GetFileName(key), entries[key], type);
                assets[key + "|" + type.FullName] = asset;
            }
            return asset;
        }

        public AssetBundleRequest LoadAssetAsync<T>(string name) where T : Object
        {
            return new AssetBundleRequest(LoadAsset(name, typeof(T)));
        }

        public AssetBundleRequest LoadAssetAsync(string name, Type type)
        {
            return new AssetBundleRequest(LoadAsset(name, type));
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            loaded.Remove(this);
            if (unloadAllLoadedObjects)
            {
                foreach (Object asset in assets.Values)
                {
                    if (asset)
                    {
                        EngineLoop.DestroyNow(asset);
                    }
                }
            }
            assets.Clear();
            destroyed = true;
        }

        public static void UnloadAllAssetBundles(bool unloadAllObjects)
        {
            foreach (AssetBundle b in loaded.ToArray())
            {
                b.Unload(unloadAllObjects);
            }
        }
    }

    public class AssetBundleCreateRequest : AsyncOperation
    {
        private readonly int readyFrame = Time.frameCount + 1;

        internal AssetBundleCreateRequest(AssetBundle bundle)
        {
            assetBundle = bundle;
        }

        public AssetBundle assetBundle { get; }
        public override bool isDone => Time.frameCount >= readyFrame;
    }

    public class AssetBundleRequest : AsyncOperation
    {
        private readonly int readyFrame = Time.frameCount + 1;

        internal AssetBundleRequest(Object asset)
        {
            this.asset = asset;
        }

        public Object asset { get; }
        public Object[] allAssets => new[] { asset };
        public override bool isDone => Time.frameCount >= readyFrame;
    }
}
