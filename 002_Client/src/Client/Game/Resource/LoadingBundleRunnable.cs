/*
 * Loads the asset bundles of a module in parallel, one coroutine per PackageInfo, and registers
 * them with RefrenceManager once all are done. Create sets up a shared runnable per module name
 * with two queued steps: a wait until every package coroutine has counted itself finished, then
 * Completion. The coroutines share the bundles list, loadingCount and the success flag. A failing
 * package still increments loadingCount, so the wait ends, but then Completion unloads everything
 * collected. On success the bundle whose name equals mainName becomes the result.
 */
using Newtonsoft.Json;

namespace ElsaFen.Resource
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using Execute;
    using Game;
    using Transport;
    using UnityEngine;

    public sealed class LoadingBundleRunnable : Runnable
    {
        private bool success = true;

        //result:BundleRefrence
        //module:加载目标模块的bundle
        private string mainName;
        /*
         * 加载bundle成功时调用回调进度（0~1）
         */
        private Action<float> progressCallback;

        private List<AssetBundle> bundles;


        /// <summary>
        /// Number of packages requested. loadingCount rises once per package whether it succeeds or
        /// fails, and the wait ends when they are equal.
        /// </summary>
        private int count;

        private int loadingCount;

        /// <summary>
        ///     加载一个资源包,可以带crc检验文件完整性
        /// </summary>
        /// <param name="mainName">模块的主bundle名称</param>
        /// <param name="list">The list.</param>
        public static LoadingBundleRunnable Create(string mainName, params PackageInfo[] list)
        {
            LoadingBundleRunnable op;
            /*
             * 如果已经有正在加载的运行器了就直接拿过来用
             */
            if (Client.Running.TryGetOrCreate($"[MODULE LOADING]{mainName}", out op))
            {
                return op;
            }
            op.success = true;
            op.count = list.Length;
            op.mainName = mainName;
            op.bundles = new List<AssetBundle>();
            // The completion wait is queued before Completion, so bundles are registered only
            // after every package coroutine has counted in.
            op.Execute(op.CheckLoadBundleCompletion);
            /*
             * 完成后将打包的bundle缓存进资源管理器中
             */
            op.Execute(op.Completion);
            /*
             * 同时加载多个资源包
             */
            for (var i = 0; i < list.Length; i++) Client.Tools.StartCoroutine(op.OnStartLoadPackage(list[i]));
            return op;
        }

        private IEnumerator CheckLoadBundleCompletion()
        {
            yield return new WaitUntil(CheckState);
        }

        /// <summary>
        /// Called on each check of the wait and reports progress on every call. Example: 2 of 3
        /// packages counted gives 0.667. Because the callback field is read on each call,
        /// SetProgressCallback can be used after Create returns.
        /// </summary>
        private bool CheckState()
        {
            progressCallback?.Invoke((float)this.loadingCount / this.count);
            return loadingCount == this.count;
        }

        public LoadingBundleRunnable SetProgressCallback(Action<float> action)
        {
            this.progressCallback = action;
            return this;
        }

        private void Completion()
        {
            if (!success)
            {
                // If any package failed, every bundle loaded so far is unloaded along with its
                // loaded objects, so a partial module is not left in memory.
                for (var i = 0; i < bundles.Count; i++) bundles[i].Unload(true);
                Singleton<LoadingManager>.instance.Remove(this.mainName);
            }
            else
            {
                /*
                 * 将全部的bundle加载完成后缓存进资源管理器中
                 */
                for (int i = 0; i < bundles.Count; i++)
                {
                    // Bundles already known to RefrenceManager are skipped, so each bundle is
                    // wrapped and enqueued once.
                    if (!Singleton<RefrenceManager>.instance.EnsureAssetBundleLoaded(bundles[i].name))
                    {
                        BundleRefrence bundle = new BundleRefrence(bundles[i]);
                        //模块的主bundle作为结果返回
                        if (bundle.name == this.mainName)
                        {
                            this.SetResult(bundle);
                        }
                        Singleton<RefrenceManager>.instance.Enqueue(bundle);
                    }
                }
                Singleton<LoadingManager>.instance.Remove(this.mainName);
            }
        }

        private void SetFail()
        {
            success = false;
            loadingCount++;
        }

        private IEnumerator OnStartLoadPackage(PackageInfo package)
        {
            byte[] source = Array.Empty<byte>();
            string fileName = Path.GetFileName(package.name);
            // A package already stored locally with a matching version and crc is read from disk.
            // Otherwise it is downloaded, from the name itself when it starts with "http", or from
            // the package info otherwise.
            if (!Client.File.Exists(fileName, package.version, package.crc))
            {
                DownloadContext download;
                if (package.name.StartsWith("http"))
                {
                    download = new DownloadContext(package.name,package.version,package.crc);
                }
                else
                {
                    /*
                 * 开始加载文件
                 */
                    download = new DownloadContext(package);
                }
                yield return download.Start();
                if (download.state != DownloadState.Completed)
                {
                    SetFail();
                    SetResult(new Exception("加载资源失败"));
                    yield break;
                }
                source = download.bytes;
            }
            else
            {
                var task = Client.File.ReadDataAsync(fileName, package.version, package.crc);
                yield return task.Waitting();
                if (!task.EnsureExecutedSuccessful())
                {
                    SetFail();
                    SetResult(new Exception("加载资源失败"));
                    yield break;
                }

                source = task.result;
            }
            if (source == null || source.Length == 0)
            {
                SetFail();
                SetResult(new Exception("加载资源失败"));
            }
            else
            {
                // Passing the package crc lets Unity validate the bytes. A null bundle is
                // tolerated only when a bundle of that file name is already registered, so the
                // same bundle loaded twice is not treated as a failure.
                var createRequest = AssetBundle.LoadFromMemoryAsync(source, package.crc);
                yield return createRequest;
                if (!createRequest.isDone || (createRequest.assetBundle == null && !Singleton<RefrenceManager>.instance.EnsureAssetBundleLoaded(fileName)))
                {
                    SetFail();
                    SetResult(new Exception("加载资源失败"));
                    yield break;
                }
                loadingCount++;
                /*
                 * 非环路引用的bundle，如果资源已经存在系统中，系统会抛出Bundle has already loaded的错误
                 * 加载资源包完成后将之缓存进系统中
                 */
                if (Singleton<RefrenceManager>.instance.EnsureAssetBundleLoaded(fileName))
                {
                    yield break;
                }
                bundles.Add(createRequest.assetBundle);
            }
        }
    }
}
