/*
 * Caches data tables by name and reads and writes per-user strings through PlayerPrefs. GetDatable
 * returns the cached entry when it is of the requested type, otherwise LoadText reads the text
 * from Resources or, failing that, from a .json asset, and Load parses it. Load failures are
 * logged and give default, which is never cached.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace ElsaFen.Datable
{
    /// <summary>
    /// 数据表缓存(按名字)与用户缓存数据(PlayerPrefs)
    /// </summary>
    public sealed class DatableManager : Singleton<DatableManager>
    {
        private readonly Dictionary<string, IDatable> datables = new Dictionary<string, IDatable>();

        /// <summary>
        /// 获得数据表，没有缓存时加载名为 name 的 json 数据表
        /// </summary>
        /// <param name="name">数据表名字</param>
        public T GetDatable<T>(string name) where T : IDatable
        {
            // An entry of another type under the same name counts as a miss and triggers a load.
            if (datables.TryGetValue(name, out var datable) && datable is T cached)
            {
                return cached;
            }

            var result = Load<T>(name);
            if (result != null)
            {
                // A successful load disposes the mismatched entry it replaces; a failed load
                // leaves it cached.
                datable?.Dispose();
                datables[name] = result;
            }

            return result;
        }

        /// <summary>
        /// 移除数据表缓存
        /// </summary>
        /// <param name="name"></param>
        public void Remove<T>(string name) where T : IDatable
        {
            // Nothing happens when the cached entry is of another type.
            if (datables.TryGetValue(name, out var datable) && datable is T)
            {
                datable.Dispose();
                datables.Remove(name);
            }
        }

        /// <summary>
        /// 获得用户缓存数据
        /// </summary>
        /// <param name="cacheName"></param>
        public string GetUserDatable(string cacheName)
        {
            return PlayerPrefs.GetString(cacheName, string.Empty);
        }

        /// <summary>
        /// 更新用户缓存数据
        /// </summary>
        /// <param name="cacheName"></param>
        /// <param name="datable"></param>
        public void SetUserDatable(string cacheName, string datable)
        {
            PlayerPrefs.SetString(cacheName, datable ?? string.Empty);
            // Save writes PlayerPrefs to storage right away instead of waiting for application
            // quit.
            PlayerPrefs.Save();
        }

        private static T Load<T>(string name) where T : IDatable
        {
            var text = LoadText(name);
            if (text.IsNullOrEmpty())
            {
                Client.Console.WriterWarning("[DATABLE NOT FOUND] " + name);
                return default;
            }

            try
            {
                // ISerializeble types are created through their parameterless constructor and
                // parse themselves; a false result from Deserialized gives default.
                if (typeof(ISerializeble).IsAssignableFrom(typeof(T)))
                {
                    var datable = Activator.CreateInstance<T>();
                    return ((ISerializeble)datable).Deserialized(text) ? datable : default;
                }

                return JsonConvert.DeserializeObject<T>(text);
            }
            catch (Exception ex)
            {
                Client.Console.WriteError(ex);
                return default;
            }
        }

        private static string LoadText(string name)
        {
            // Resources 下的数据表，否则从资源包中加载 name.json
            var asset = Resources.Load<TextAsset>(name);
            if (asset != null)
            {
                return asset.text;
            }

            // ".json" is appended unless already present, e.g. "item" becomes "item.json".
            asset = Client.Resource.LoadAsset<TextAsset>(name.EndsWith(".json") ? name : name + ".json");
            if (asset == null)
            {
                return null;
            }

            var text = asset.text;
            // The asset is released once its text has been copied, so no reference is held past
            // this call.
            Client.Resource.Release(asset);
            return text;
        }
    }
}
