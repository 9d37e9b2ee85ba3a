/*
 * Tracks the asset bundles currently in use as BundleRefrence objects in an active list backed by
 * Client.Cache. Lookups search the active list first. A miss pulls a matching bundle out of the
 * cache and back into the active list. Release moves a bundle to the cache once it can be
 * unloaded.
 */
using ElsaFen.Execute;
using System;
using System.Collections.Generic;
using ElsaFen.Game;

namespace ElsaFen.Resource
{
    using UnityEngine;
    using UnityEngine.SceneManagement;

    /// <summary>
    /// 资源引用管理
    /// 资源加载是自动管理binder的资源生命周期的
    /// 如果立即加载要立即释放需要手动加载资源包
    /// 每次加载进的资源包都使用此资源管理进行管理
    /// </summary>
    internal sealed class RefrenceManager : Singleton<RefrenceManager>
    {
        private readonly List<BundleRefrence> bundles = new List<BundleRefrence>();

        public void Enqueue(BundleRefrence context)
        {
            // Duplicates are not checked here. Lookups use Find and return the first match.
            this.bundles.Add(context);
        }

        /// <summary>
        ///     通过AssetBundle名称获取AssetBundle
        /// </summary>
        /// <param name="name"></param>
        /// <param name="bundle"></param>
        public bool TryOutBundle(string name, out BundleRefrence bundle)
        {
            bundle = this.bundles.Find(x => x.name == name);
            // A bundle found in the cache is moved back into the active list, so later lookups hit
            // it directly.
            if (bundle == null && Client.Cache.TryDequeue(name, out bundle))
            {
                this.bundles.Add(bundle);
            }
            return bundle != null;
        }

        public bool TryOutBundleWithAssetName(string name, out BundleRefrence bundle)
        {
            bundle = this.bundles.Find(x => x.HasHaveAsset(name));
            if (bundle == null && Client.Cache.TryDequeue(a=>a.HasHaveAsset(name),out bundle))
            {
                this.bundles.Add(bundle);
            }
            return bundle != null;
        }

        /// <summary>
        /// The lookup can move a cached bundle back into the active list.
        /// </summary>
        public bool EnsureAssetBundleLoaded(string name)
        {
            return TryOutBundle(name, out _);
        }

        /// <summary>
        ///     释放某个资源
        /// </summary>
        /// <param name="context"></param>
        public void Release(UnityEngine.Object context)
        {
            var bundle = this.bundles.Find(x => x.HasHaveAsset(context));
            if (bundle == null)
            {
                Client.Console.WriteLine($"释放资源，但是没有找到资源所引用的资源包:{context.name}");
                return;
            }

            bundle.Release(context);
            // The bundle stays active while TryUnload reports it cannot unload yet. Only then is
            // it moved from the active list to the cache.
            if (!bundle.TryUnload())
            {
                return;
            }
            this.bundles.Remove(bundle);
            Client.Cache.Enqueue(bundle);
        }

    }
}
