/*
 * Loads AssetBundles for packages, either at once from local files or through
 * LoadingBundleRunnable. LoadSync expands a package into itself plus its dependencies via
 * PackageInfo, loads them all from memory, and gives each wrapped bundle to RefrenceManager. The
 * async entry points cache one runnable per key in runnables, so repeated requests share one load.
 * Package names, network file names and module names all share that one key space, and an entry
 * stays until Remove is called with the same key.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using ElsaFen.Datable;
using ElsaFen.Execute;
using ElsaFen.Interface;

namespace ElsaFen.Resource
{
    class LoadingManager : Singleton<LoadingManager>
    {
        internal static LoadingBundleRunnable Completed = new LoadingBundleRunnable();
        private Dictionary<string, LoadingBundleRunnable> runnables = new Dictionary<string, LoadingBundleRunnable>();

        internal BundleRefrence LoadSync(PackageInfo package)
        {
            BundleRefrence result = null;
            // The array holds the package first, then each of its dependencies once.
            var packages = PackageInfo.GetDependciesPackages(package);
            Client.Console.WriteLine("Load Package List:" + string.Join(",", Array.ConvertAll(packages, x => x.name)));
            var bundles = new List<AssetBundle>();
            for (int i = 0; i < packages.Length; i++)
            {
                // Presence is checked for the exact version and crc the package lists, so a copy
                // with a different version or crc does not count.
                if (!Client.File.Exists(packages[i].name, packages[i].version, packages[i].crc))
                {
                    Client.Console.WriteError("本地不存在文件：" + string.Format("{0} {1} {2}", packages[i].name, packages[i].version, packages[i].crc));
                    // All or nothing: bundles loaded before a failure are unloaded together with
                    // their objects. This is repeated at each of the three failure exits.
                    bundles.ForEach(x => x.Unload(true));
                    return null;
                }
                var bytes = Client.File.ReadData(packages[i].name, packages[i].version, packages[i].crc);
                if (bytes == null || bytes.Length == 0)
                {
                    Client.Console.WriteError("读取文件失败：" + string.Format("{0} {1} {2}", packages[i].name, packages[i].version, packages[i].crc));
                    bundles.ForEach(x => x.Unload(true));
                    return null;
                }
                var bundle = AssetBundle.LoadFromMemory(bytes);
                if (bundle == null)
                {
                    Client.Console.WriteError("加载资源包失败：" + string.Format("{0} {1} {2}", packages[i].name, packages[i].version, packages[i].crc));
                    bundles.ForEach(x => x.Unload(true));
                    return null;
                }
                bundles.Add(bundle);
            }
            // Every bundle, dependency or not, is wrapped and enqueued with RefrenceManager. Only
            // the bundle named like package is returned, and the result is null if no bundle name
            // matches.
            for (int i = 0; i < bundles.Count; i++)
            {
                var bundle = bundles[i];
                BundleRefrence cachebundle = new BundleRefrence(bundle);
                if (bundle.name.Equals(package.name))
                {
                    result = cachebundle;
                }
                Singleton<RefrenceManager>.instance.Enqueue(cachebundle);
            }
            return result;
        }

        internal LoadingBundleRunnable LoadAsync(PackageInfo package)
        {
            // The first request for a package name creates the runnable. Later requests get the
            // same instance until Remove drops it.
            if (!runnables.TryGetValue(package.name, out var runnable))
            {
                var packages = PackageInfo.GetDependciesPackages(package);
                runnables.Add(package.name, runnable = LoadingBundleRunnable.Create(package.name, packages));
                Client.Console.WriteLine("Load Package List:" + string.Join(",", Array.ConvertAll(packages, x => x.name)));
            }
            return runnable;
        }

        /// <summary>
        /// Only forgets the cached runnable. Bundles it loaded are left untouched.
        /// </summary>
        internal void Remove(string name)
        {
            runnables.Remove(name);
        }
        internal LoadingBundleRunnable LoadNetAsync(string url, uint version, uint crc)
        {
            // Keyed by file name, while the PackageInfo keeps the full url as its name. A url
            // ending in "/ui/main.bundle" is stored under "main.bundle", so two urls with the same
            // file name share one runnable.
            string name = Path.GetFileName(url);
            if (!runnables.TryGetValue(name, out var runnable))
            {
                // A single package with no module, files or dependencies, so only this one file is
                // loaded.
                PackageInfo package = new PackageInfo()
                {
                    name = url,
                    version = version,
                    crc = crc,
                    module = string.Empty,
                    files = new List<string>(),
                    dependencies = new List<string>()
                };
                runnables.Add(name, runnable = LoadingBundleRunnable.Create(name, new PackageInfo[] { package }));
                Client.Console.WriteLine("Load Network Package:" + name);
            }
            return runnable;
        }

        internal LoadingBundleRunnable LoadMoudlePackages(string moudle)
        {
            if (!runnables.TryGetValue(moudle, out var runnable))
            {
                var packageList = PackageInfo.GetModulePackages(moudle);
                var dependenciesList = new List<PackageInfo>();

                // Union of the dependency lists of every package in the module. Contains compares
                // by reference, and GetDependciesPackages returns the registry's own instances, so
                // a bundle shared by two packages is listed once.
                foreach (var package in packageList)
                {
                    var dependencies = PackageInfo.GetDependciesPackages(package);
                    foreach (var item in dependencies)
                    {
                        if (!dependenciesList.Contains(item))
                        {
                            dependenciesList.Add(item);
                        }
                    }
                }
                runnables.Add(moudle, runnable = LoadingBundleRunnable.Create(moudle, dependenciesList.ToArray()));
                Client.Console.WriteLine("Load " + moudle + " Package List:" + string.Join(",", dependenciesList));
            }
            return runnable;
        }
    }
}
