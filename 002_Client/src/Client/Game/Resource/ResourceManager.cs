/*
 * Front end for loading and releasing assets, scenes and module updates. An asset URL is routed
 * one of three ways. Paths starting with "Resources" go to a pseudo bundle named "EDITOR". Paths
 * that belong to a module package go to that package's bundle, which is loaded first when needed.
 * Anything else goes to any registered bundle that holds the asset. The async variants build a
 * runnable keyed by the URL, whose queued steps share a captured bundle variable: a bundle-loading
 * step fills it in and the object-loading step reads it. Bundle bookkeeping is delegated to
 * RefrenceManager and LoadingManager.
 */
namespace ElsaFen.Resource {
    using Execute;
    using UnityEngine;
    using System;
    using System.Collections;
    using Game;
    using System.IO;

    /// <summary>
    /// 资源的加载与释放管理
    /// </summary>
    internal class ResourceManager : Singleton<ResourceManager> {
        /// <summary>
        /// 检查是否合法的文件后缀
        /// </summary>
        /// <param name="url"></param>
        private bool EnsureAssetPathStatus(string url)
        {
            // A URL must be non-empty and have a file extension, for example "ui/hero.prefab". A
            // URL like "ui/hero" is rejected and logged.
            if (url.IsNullOrEmpty())
            {
                Client.Console.WriteError(new ArgumentNullException("assetName"));
                return false;
            }

            if (Path.GetExtension(url).IsNullOrEmpty())
            {
                Client.Console.WriteError(new Exception("加载文件需要文件扩展名：" + url));
                return false;
            }
            return true;
        }

        private static bool EnsureInternalOrEditorLoadAsset(string url) {
            if (url.StartsWith("Resources")) return true;
            return false;
        }

        /// <summary>
        /// 加载某个场景
        /// </summary>
        /// <param name="name">场景名称</param>
        public SceneLoadRunnable LoadSceneAsync(string name)
        {
            return SceneLoadRunnable.Create(name);
        }

        /// <summary>
        /// 加载一个立即资源
        /// 使用资源名称管理
        /// </summary>
        /// <param name="url">资源路径</param>
        /// <param name="bind"></param>
        public T LoadAsset<T>(string url, GameObject bind = null)
            where T : UnityEngine.Object
        {
            if (!EnsureAssetPathStatus(url))
            {
                return null;
            }

            if (url.StartsWith("http"))
            {
                Client.Console.WriteLine(new Exception("网络资源不能同步加载"));
                return null;
            }
            Client.Console.WriteLine("[LOAD ASSETS]" + url);
            BundleRefrence bundle = null;
            T asset = default(T);

            if (EnsureInternalOrEditorLoadAsset(url))
            {
                // The "EDITOR" bundle is created and registered on first use, so later Resources
                // loads find it by name.
                if (!Singleton<RefrenceManager>.instance.TryOutBundle("EDITOR", out bundle))
                {
                    Singleton<RefrenceManager>.instance.Enqueue(bundle = new BundleRefrence("EDITOR"));
                }
                asset = bundle.GetObject<T>(url, bind);
            }
            else
            {
                //是否是模块下的文件
                var package = PackageInfo.GetPackageWithAssetName(url);

                if (package != null)
                {
                    //如果模块没有加载这些需要提前加载
                    if (!Singleton<RefrenceManager>.instance.TryOutBundle(package.name, out bundle))
                    {
                        // If the module's bundle is not registered yet, it is loaded synchronously
                        // before the asset is read.
                        bundle = Singleton<LoadingManager>.instance.LoadSync(package);
                    }
                    asset = bundle.GetObject<T>(url, bind);
                }
                else
                {
                    // With no package and no registered bundle holding the asset, asset stays at
                    // its default and null is returned.
                    if (Singleton<RefrenceManager>.instance.TryOutBundleWithAssetName(url, out bundle))
                    {
                        asset = bundle.GetObject<T>(url, bind);
                    }
                }
            }
            return asset;
        }


        /// <summary>
        /// 只能加载本地资源的异步
        /// 需要提供模块知识开启任务才能加载bundle
        /// 这样做是为了确保可以加载
        /// </summary>
        /// <param name="url"></param>
        /// <param name="bindObject"></param>
        /// <typeparam name="T"></typeparam>
        internal Runnable<T> LoadAssetAsync<T>(string url, GameObject bindObject = null)
            where T : UnityEngine.Object
        {
            if (!EnsureAssetPathStatus(url))
            {
                return Client.Running.FromException<T>(new Exception("加载资源失败，详情请看控制台输出！"));
            }
            Client.Console.WriteLine("[LOAD ASSETS]" + url);

            // A runnable under the same URL key is returned as is, so repeated calls share one
            // load.
            if (Client.Running.TryGetOrCreate($"{url}", out Runnable<T> runnable))
            {
                return runnable;
            }
            /*
             * 缓存池是否存在bundle对象
             * 如果存在直接加载
             */

            BundleRefrence bundle = null;
            if (EnsureInternalOrEditorLoadAsset(url))
            {
                if (!Singleton<RefrenceManager>.instance.TryOutBundle("EDITOR", out bundle))
                {
                    Singleton<RefrenceManager>.instance.Enqueue(bundle = new BundleRefrence("EDITOR"));
                }
                // The EDITOR branch queues LoadObject with the bundle already set.
                runnable.Execute(LoadObject);
                return runnable;
            }
            var package = PackageInfo.GetPackageWithAssetName(url);
            /*
             * 没有模块
             */
            if (package == null)
            {
                // If no registered bundle holds the asset, the runnable is returned with no queued
                // steps.
                if (Singleton<RefrenceManager>.instance.TryOutBundleWithAssetName(url, out bundle))
                {
                    runnable.Execute(LoadObject);
                }
                return runnable;
            }
            /*
             * 已经存在到资源管理器中了
             */
            if (Singleton<RefrenceManager>.instance.TryOutBundle(package.name,out bundle))
            {
                //缓存池存在
                runnable.Execute(LoadObject);
                return runnable;
            }
            
            /*
             * 需要等待bundle加载完成后资源才能加载
             */
            runnable.Execute(LoadModuleBundle).Execute(LoadObject);
            return runnable;

            IEnumerator LoadObject()
            {
                // The bundle is still null here when the module load failed, which has already set
                // the exception result, so no object load is attempted.
                if (bundle == null)
                {
                    yield break;
                }
                yield return bundle.GetObjectAsync(url, runnable, bindObject);
            }

            //加载模块
            IEnumerator LoadModuleBundle()
            {
                var waiting = Singleton<LoadingManager>.instance.LoadAsync(package);
                yield return waiting.Waitting();
                if (!waiting.EnsureExecutedSuccessful())
                {
                    runnable.SetResult(new Exception("加载资源失败：" + url));
                    yield break;
                }
                // The module loader's result is its main bundle, so the cast relies on LoadAsync
                // yielding a BundleRefrence.
                bundle = (BundleRefrence)waiting.result;
            }
        }

        /// <summary>
        /// 本地没有的资源都需要加载bundle
        /// </summary>
        /// <param name="url"></param>
        /// <param name="name"></param>
        /// <param name="bindObject"></param>
        /// <typeparam name="T"></typeparam>
        internal Runnable<T> LoadNetworkAsync<T>(string url, string name = "", GameObject bindObject = null, uint version = 0, uint crc = 0)
            where T : UnityEngine.Object
        {
            /*
             * 加载网路资源先检查本地资源
             */
            if (!url.StartsWith("http"))
            {
                // Only URLs starting with "http" take the network route. Anything else is treated
                // as a local asset path.
                return LoadAssetAsync<T>(url, bindObject);
            }
            if (Client.Running.TryGetOrCreate($"{url}",out Runnable<T> result))
            {
                return result;
            }

            // The bundle is keyed by the URL's last segment. Example: a URL ending in
            // "/ui/hero.ab" gives bundle name "hero.ab".
            var bundleName = Path.GetFileName(url);
            /*
             * 缓存池是否存在bundle对象
             * 如果存在直接加载
             */
            if (Singleton<RefrenceManager>.instance.TryOutBundle(bundleName,out BundleRefrence context))
            {
                result.Execute(LoadObject);
                return result;
            }
            /*
             * 需要等待bundle加载完成后资源才能加载
             */
            result.Execute(LoadNetworkBundle).Execute(LoadObject);
            return result;

            IEnumerator LoadObject()
            {
                if (context == null)
                {
                    yield break;
                }
                // Without an explicit asset name, the file name without extension is used. In the
                // "hero.ab" example that is "hero".
                if (string.IsNullOrEmpty(name))
                {
                    name = Path.GetFileNameWithoutExtension(url);
                }
                yield return context.GetObjectAsync(name, result, bindObject);
            }

            IEnumerator LoadNetworkBundle()
            {
                var waiting = Singleton<LoadingManager>.instance.LoadNetAsync(url, version, crc);
                yield return waiting.Waitting();
                if (!waiting.EnsureExecutedSuccessful())
                {
                    result.SetResult(new Exception("加载资源失败：" + url));
                    yield break;
                }
                context = (BundleRefrence)waiting.result;
            }
        }
        
        internal Runnable LoadNetworkBundleAsync(string url,uint version,uint crc)
        {
            /*
             * 检查是否加载过了
             */
            var bundleName = Path.GetFileName(url);
            /*
             * 缓存池是否存在bundle对象
             * 如果存在直接加载
             */
            if (Singleton<RefrenceManager>.instance.TryOutBundle(bundleName, out BundleRefrence context))
            {
                // An already registered bundle returns LoadingManager.Completed instead of
                // creating a runnable.
                return LoadingManager.Completed;
            }
            if (Client.Running.TryGetOrCreate($"[NETWORK BUNDLE]{url}",out Runnable runnable))
            {
                return runnable;
            }
            runnable.Execute(LoadNetworkBundle);
            return runnable;

            // The step only waits for LoadNetAsync to finish. This runnable does not set a result
            // from it.
            IEnumerator LoadNetworkBundle()
            {
                var waiting = Singleton<LoadingManager>.instance.LoadNetAsync(url, version, crc);
                yield return waiting.Waitting();
            }
        }

        /// <summary>
        /// 释放某个指定的资源
        /// 将会有资源管理器自动判断哪个bundle中有这个资源对象
        /// </summary>
        internal void Release(UnityEngine.Object context)
        {
            if (context == null) return;
            Client.Console.WriteLine($"[RELEASE ASSETS]:{context.name}");
            Singleton<RefrenceManager>.instance.Release(context);
        }

        /// <summary>
        /// 搜索某个模块是否有更新
        /// </summary>
        /// <param name="module">模块名称</param>
        internal CheckUpdateRunnable CheckUpdateAssetList(string module)
        {
            return CheckUpdateRunnable.Create(module);
        }

        /// <summary>
        /// 更新某个模块
        /// </summary>
        /// <param name="files"></param>
        public UpdateResourceRunnable UpdateModuleAssetList(System.Collections.Generic.List<PackageInfo> files)
        {
            return UpdateResourceRunnable.Create(files.ToArray());
        }


        /// <summary>
        /// 加载某个模块资源
        /// 手动加载资源
        /// </summary>
        /// <param name="module"></param>
        /// <returns>返回主要的Bundle</returns>
        internal LoadingBundleRunnable PreLoadBundle(string module)
        {
            // The module's package config is read before LoadingManager is asked to load that
            // module's packages.
            PackageInfo.LoadModulePackageConfig(module);
            return Singleton<LoadingManager>.instance.LoadMoudlePackages(module);
        }
    }
}
