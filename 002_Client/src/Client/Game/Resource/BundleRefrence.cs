/*
 * Serves assets by URL from one loaded AssetBundle, or from Resources when the URL starts with
 * "Resources", and caches each loaded asset in objects. GetObject and GetObjectAsync look in the
 * same order: the cache first, then Resources, then the wrapped bundle. Release and TryUnload work
 * off refCount and instance_id_List, and Dispose empties the cache and unloads the bundle.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using ElsaFen.Datable;
using ElsaFen.Execute;
using ElsaFen.Interface;

namespace ElsaFen.Resource
{
    sealed partial class BundleRefrence : IDatable
    {
        /// <summary>
        /// Assets already loaded from Resources or the bundle. They are matched by name and type
        /// before any new load, and the list is cleared on Dispose.
        /// </summary>
        private List<UnityEngine.Object> objects = new List<UnityEngine.Object>();
        private List<int> instance_id_List = new List<int>();
        private AssetBundle assetBundle;
        /// <summary>
        /// TryUnload allows unloading only while this is zero or below. Release decrements it and
        /// Dispose resets it to zero.
        /// </summary>
        private int refCount { get; set; }
        public string name { get; }

        public BundleRefrence(string name)
        {
            this.name = name;
        }

        /// <summary>
        /// The bundle must be non-null, because its name is read before the body runs.
        /// </summary>
        public BundleRefrence(AssetBundle bundle) : this(bundle.name)
        {
            this.assetBundle = bundle;
        }

        /// <summary>
        /// Only reports whether unloading is allowed. It unloads nothing; Dispose does that.
        /// </summary>
        public bool TryUnload()
        {
            if (refCount > 0)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// The lookup uses the file name without directory or extension, so "UI/Main.prefab" is
        /// checked as "Main". A reference with no bundle always answers false.
        /// </summary>
        public bool HasHaveAsset(string url)
        {
            if (assetBundle == null)
            {
                return false;
            }
            Client.Console.WriteLine(Path.GetFileNameWithoutExtension(url));
            return assetBundle.Contains(Path.GetFileNameWithoutExtension(url));
        }
        public bool HasHaveAsset(UnityEngine.Object target)
        {
            return instance_id_List.Contains(target.GetInstanceID());
        }
        public T GetObject<T>(string url, GameObject bindObject = null) where T : UnityEngine.Object
        {
            var fileName = Path.GetFileNameWithoutExtension(url);
            // A cache hit needs the exact runtime type, so a request with T = UnityEngine.Object
            // never matches a cached Texture2D.
            UnityEngine.Object obj = objects.Find(x => x.name == fileName && x.GetType() == typeof(T));
            if (obj != null)
            {
                return Instantiate<T>(obj, bindObject);
            }

            if (url.StartsWith("Resources"))
            {
                // The path after the first slash, with the extension removed:
                // "Resources/UI/Icon.png" loads "UI/Icon". Only non-null assets are cached.
                obj = Resources.Load<T>(Path.ChangeExtension(url.Substring(url.IndexOf("/") + 1), null));
                if (obj != null)
                {
                    objects.Add(obj);
                }
                return Instantiate<T>(obj, bindObject);
            }
            // The bundle path needs both a wrapped bundle and an asset with that file name. The
            // log line records the outcome of each of the two checks.
            if (assetBundle == null || !assetBundle.Contains(fileName))
            {
                Client.Console.WriteError(string.Format("[LOAD ASSET FAIL] {0} {1}", assetBundle == null, assetBundle != null && assetBundle.Contains(fileName)));
                return null;
            }

            obj = assetBundle.LoadAsset<T>(fileName);
            if (obj)
            {
                objects.Add(obj);
            }

            return Instantiate<T>(obj, bindObject);
        }
        /// <summary>
        /// Coroutine form of GetObject. It reports through runnable.SetResult, passing an Exception
        /// instead of an object when there is no bundle or no asset comes back.
        /// </summary>
        public IEnumerator GetObjectAsync<T>(string url, Runnable<T> runnable, UnityEngine.GameObject bindObject = null) where T : UnityEngine.Object
        {
            var fileName = Path.GetFileNameWithoutExtension(url);
            // Uses an is test, so a cached asset of a derived type also matches here.
            UnityEngine.Object obj = objects.Find(x => x.name == fileName && x is T);
            if (obj)
            {
                runnable.SetResult(Instantiate<T>(obj, bindObject));
                yield break;
            }

            if (url.StartsWith("Resources"))
            {
                var rUrl = url.Substring(url.IndexOf("/") + 1);
                ResourceRequest request = Resources.LoadAsync<T>(Path.ChangeExtension(rUrl, null));
                yield return request;
                if (!request.isDone || request.asset == null)
                {
                    runnable.SetResult(new Exception("加载资源失败，请检查资源路径是否正确：" + url));
                    yield break;
                }
                objects.Add(request.asset);
                runnable.SetResult(Instantiate<T>(request.asset, bindObject));
                yield break;
            }
            if (assetBundle == null)
            {
                runnable.SetResult(new Exception("加载资源失败，请检查资源路径是否正确：" + url));
                yield break;
            }
            // A name that is not in the bundle comes back as a null asset and is reported as an
            // Exception below.
            AssetBundleRequest bundleRequest = assetBundle.LoadAssetAsync<T>(Path.GetFileNameWithoutExtension(url));
            yield return bundleRequest;
            if (!bundleRequest.isDone || bundleRequest.asset == null)
            {
                runnable.SetResult(new Exception("加载资源失败，请检查资源路径是否正确：" + url));
                yield break;
            }
            objects.Add(bundleRequest.asset);

            runnable.SetResult(Instantiate<T>(bundleRequest.asset, bindObject));
        }

        public void Release(UnityEngine.Object target)
        {
            refCount--;
            instance_id_List.Remove(target.GetInstanceID());
        }

        /// <summary>
        /// Unload(true) also destroys every object loaded from the bundle, so assets handed out
        /// earlier lose their content. A reference with no bundle only clears its cache.
        /// </summary>
        public void Dispose()
        {
            objects.Clear();
            refCount = 0;
            if (assetBundle != null)
            {
                assetBundle.Unload(true);
            }
            Client.Console.WriteLine("Unload AssetBundle:" + name);
        }
    }
}
