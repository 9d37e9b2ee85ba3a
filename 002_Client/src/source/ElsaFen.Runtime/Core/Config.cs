using System;
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using System.Reflection;

namespace ElsaFen
{
    [Serializable]
    public class AddressOptions
    {
        [SerializeField]
        [Header("服务器地址")]
        public List<AddressData> addressDatas;
    }

    [Serializable]
    public class AddressData
    {
        [Header("是否启用")]
        public bool isOn;
        [Header("别称")]
        public string name;
        [Header("地址")]
        public string address;
    }

    [Serializable]
    public class VFSOptions
    {
        [Header("是否启用资源版本控制")]
        public bool useVersionControl;
        [Header("是否启用加解密")]
        public bool isCrypt = true;
        [Header("解密Key")]
        public string SecretId = string.Empty;
        [Header("解密密匙")]
        public string SecretKey = string.Empty;
        [Header("是否启用解压缩")]
        public bool isCompress = true;
        [Header("文件IO缓存时间(秒)")]
        public float IOCacheTime = 60;
        [Header("资源缓存时间(秒)")]
        public float AssetCacheTime = 60;
        [Header("是否使用虚拟文件系统")]
        public bool isUseVFS = true;
        [Header("虚拟文件系统文件数量")]
        public int VFSFileCount = 20;
        [Header("虚拟文件系统单个文件大小")]
        public int VFSSingleFileSize = 1024 * 1024 * 2;
        [Header("文件扩展")]
        public string packageExt = ".data";
    }

    [Serializable]
    public class HotfixOptions
    {
        [Header("是否在编辑器模式下使用热更")]
        public bool UseHotfix;
        [Header("是否启用脚本更新")]
        public bool UseScriptHotfix;
        [Header("是否启用资源热更")]
        public bool UseAssetHotfix;
        [Header("热更逻辑DLL")]
        public string dllName;
        [Header("HybridCLR 补元DLL列表")]
        public List<string> aotList;
        [SerializeField]
        [Header("热更资源地址")]
        public List<AddressData> AssetsUrl;
    }

    [Serializable]
    public class GameOptions
    {
        [Header("资源桶")]
        public string bucket_name;
        [Header("主包名")]
        public string mainPackageName;
        [Header("资源包搜索根节点")]
        public string packageRoot;
        [Header("屏幕分辨率")]
        public Vector2 screneSize = new Vector2(1920, 1080);
        [Header("帧率")]
        public int frameCount = 30;
        [Header("是否开启日志输出")]
        public bool CanWriteLogger = true;
    }

    [PathOptions("ProjectSettings/AppConfig.asset", PathOptions.Localtion.Internal)]
    public class AppConfig : Config<AppConfig>
    {
        [Header("游戏设置")]
        public GameOptions gameOptions;
        [Header("虚拟文件系统设置")]
        public VFSOptions vfsOptions;
        [Header("服务器地址设置")]
        public AddressOptions addressOptions;
        [Header("热更新设置")]
        public HotfixOptions hotfixOptions;

        public static string GetFileName(string name)
        {
            return name + AppConfig.instance.vfsOptions.packageExt;
        }

        public static string GetServiceAddress(string name)
        {
            var ret = AppConfig.instance.addressOptions.addressDatas.Find(x => x.name==name && x.isOn);
            if (ret == null )
            {
                throw new Exception($"没有找到[{name}],或是没有启用！");
            }
            return ret.address;
        }

        public static string GetModuleFileListName(UnityEngine.Object target)
        {
            return GetFileName(target.name + "_files");
        }

        public static string GetModuleFileListName(string module)
        {
            return GetFileName(module + "_files");
        }

        public static string GetHotfixAssetPath(string fileName)
        {
            var selectUrl =AppConfig.instance.hotfixOptions.AssetsUrl.Find(x=>x.isOn);
            if(selectUrl==null)
            {
                throw new NullReferenceException("没有找到已经启用的资源地址");
            }
            return $"{selectUrl.address}/{GetPlatformName().ToLower()}/{fileName}";
        }

        public static string GetLocalFilePath(string fileName)
        {
            var packagePath = UnityEngine.Application.persistentDataPath + $"/{AppConfig.instance.gameOptions.bucket_name}/{GetPlatformName().ToLower()}";
            if (!Directory.Exists(packagePath))
            {
                Directory.CreateDirectory(packagePath);
            }

            return $"{packagePath}/{GetFileName(StringExtension.GetMd5(fileName))}";
        }

        public static string GetPlatformName()
        {
#if UNITY_ANDROID && !UNITY_EDITOR
            return "Android";
#elif UNITY_IOS && !UNITY_EDITOR
            return "IOS";
#elif UNITY_WEBGL && !UNITY_EDITOR
            return "WebGL";
#else
            return "Window";
#endif
        }
        public static byte[] GetCryptKey()
        {
            return Convert.FromBase64String(AppConfig.instance.vfsOptions.SecretId);
        }

        public static byte[] GetCryptIV()
        {
            return Convert.FromBase64String(AppConfig.instance.vfsOptions.SecretKey);
        }

        public static bool HasUseAssetsHotfix()
        {
#if DEVELOPMENT_BUILD
            return AppConfig.instance.hotfixOptions.UseHotfix && AppConfig.instance.hotfixOptions.UseAssetHotfix;
#else
            return true;
#endif
        }

        public static bool HasUseScriptsHotfix()
        {
#if DEVELOPMENT_BUILD
            return AppConfig.instance.hotfixOptions.UseHotfix && AppConfig.instance.hotfixOptions.UseScriptHotfix;
#else
            return true;
#endif
        }

        public static float GetAssetCacheTime()
        {
            return AppConfig.instance.vfsOptions.AssetCacheTime;
        }
    }

    public class Config<T> : ScriptableObject where T : ScriptableObject
    {
        private Action _disposeable;
        private static T _instance;
        public static T instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = Config<T>.Load();
                }

                return _instance;
            }
        }

        public void Dispose()
        {
            _disposeable?.Invoke();
            Client.Resource.Release(_instance);
            _instance = null;

            GC.SuppressFinalize(this);
        }

        public static T Load()
        {
            PathOptions option = typeof(T).GetCustomAttribute<PathOptions>();
            if (option == null)
            {
                throw new NullReferenceException($"PathOptions");
            }

            string file_name = Path.GetFileName(option.filepath);
            T config = null;
            switch (option.localtion)
            {
                case PathOptions.Localtion.Project:
                case PathOptions.Localtion.Internal:
                    {
                        config = Resources.Load<T>(Path.GetFileNameWithoutExtension(option.filepath));
                    }
                    break;

                case PathOptions.Localtion.Packaged:
                    {
                        var textAsset = Client.Resource.LoadAsset<TextAsset>(option.filepath, null);
                        config = CreateConfig(textAsset);
                        Client.Resource.Release(textAsset);
                    }
                    break;
                case PathOptions.Localtion.File:
                    {
                        if (option.filepath.EndsWith("asset"))
                        {
                            if (Client.File.Exists(file_name))
                            {
                                config = JsonConvert.DeserializeObject<T>(Client.File.ReadData(file_name).GetString());
                            }
                        }
                        else if (option.filepath.EndsWith("json"))
                        {
                            if (Client.File.Exists(file_name))
                            {
                                config = CreateConfig(new TextAsset(Client.File.ReadData(file_name).GetString()));
                            }
                        }
                    }
                    break;
            }

            return config;
        }

        private static T CreateConfig(TextAsset textAsset)
        {
            if (textAsset == null)
            {
                return default;
            }

            try
            {
                return JsonConvert.DeserializeObject<T>(textAsset.text);
            }
            catch
            {
                T config = ScriptableObject.CreateInstance<T>();
                if (config is ISerializeble ser && ser.Deserialized(textAsset.text))
                {
                    return config;
                }

                return default(T);
            }

        }

        public static void Save()
        {
            PathOptions option = typeof(T).GetCustomAttribute<PathOptions>();
            if (option == null)
            {
                throw new NullReferenceException($"PathOptions");
            }

            if (_instance == null)
            {
                return;
            }

            switch (option.localtion)
            {
                case PathOptions.Localtion.Packaged:

                case PathOptions.Localtion.File:
                    {
                        // 写到 Load 读取的地方：本地存储中的同名文件
                        var file_name = Path.GetFileName(option.filepath);
                        if (Config<T>.instance is ISerializeble serializeble)
                        {
                            Client.File.WriterData(file_name, serializeble.Serialized().GetBytes());
                        }
                        else
                        {
                            Client.File.WriterData(file_name, JsonConvert.SerializeObject(_instance).GetBytes());
                        }
                    }
                    break;
            }
        }
    }
}
