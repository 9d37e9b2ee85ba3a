/*
 * Describes one downloadable package (crc, version, byte length, module, contained files and
 * dependency names) and keeps a static registry of packages read from module file lists.
 * LoadModulePackageConfig fills the registry, and the static lookups read it by name, by asset, by
 * module, or as a dependency closure. Each lookup returns null or an empty result until some
 * module list has been loaded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ElsaFen.Datable;

namespace ElsaFen.Resource
{
    public class PackageInfo
    {
        public uint crc;
        public uint version;
        public long length;
        public string name;
        public string module;
        public List<string> files;
        public List<string> dependencies;

        /// <summary>
        /// Names starting with "Assets" need an exact full-path match. Any other name is compared
        /// with the file names including extension, so "Icon.png" finds "Assets/UI/Icon.png".
        /// </summary>
        public bool IsHaveAsset(string name)
        {
            if (name.StartsWith("Assets"))
            {
                return files.Contains(name);
            }
            return files.Where(x => System.IO.Path.GetFileName(x) == name).Count() > 0;
        }
        #region static Method


        /// <summary>
        /// Registry shared across all modules.
        /// </summary>
        [NonSerialized]
        static List<PackageInfo> packages = new List<PackageInfo>();

        //正在展开依赖的包，依赖成环时不再重复进入
        [NonSerialized]
        static List<PackageInfo> resolving = new List<PackageInfo>();

        static bool EnsureAssetBuilderConfigStatus()
        {
            if (packages.Count == 0)
            {
                return false;
            }
            return true;
        }

        public static void LoadModulePackageConfig(string module)
        {
            // Reads the local module list stored with version and crc 0. A missing or unparsable
            // file leaves the registry unchanged.
            string fileName = AppConfig.GetModuleFileListName(module);
            if (!Client.File.Exists(fileName, 0, 0))
            {
                return;
            }
            if (!Client.File.ReadData(fileName, 0, 0).GetString().TryGetJson<List<PackageInfo>>(out var result))
            {
                return;
            }
            // Entries with the same names are removed first, so a reload replaces them instead of
            // adding duplicates.
            packages.RemoveAll(x => result.Exists(r => r.name == x.name));
            packages.AddRange(result);
        }

        public static PackageInfo GetPackage(string name)
        {
            if (!EnsureAssetBuilderConfigStatus())
            {
                return null;
            }
            return packages.Find(x => name == x.name);
        }

        public static PackageInfo GetPackageWithAssetName(string url)
        {
            if (!EnsureAssetBuilderConfigStatus())
            {
                return null;
            }
            // The first package in registry order that holds the asset wins.
            return packages.Find(x => x.IsHaveAsset(url));
        }

        public static List<PackageInfo> GetModulePackages(string module)
        {
            if (!EnsureAssetBuilderConfigStatus())
            {
                return new List<PackageInfo>();
            }
            return packages.Where(x => x.module.ToLower() == module.ToLower()).ToList();
        }

        /// <summary>
        /// Depth-first: the package itself, then each dependency's own closure, skipping repeats.
        /// If A depends on B and B on A, A is marked as resolving, so B's lookup of A returns empty
        /// and the result is [A, B]. A dependency name not in the registry gives null and adds
        /// nothing.
        /// </summary>
        public static PackageInfo[] GetDependciesPackages(PackageInfo package)
        {
            if (package == null || resolving.Contains(package))
            {
                return Array.Empty<PackageInfo>();
            }
            resolving.Add(package);
            var result = new List<PackageInfo>() { package };
            if (package.dependencies != null && package.dependencies.Count > 0)
            {
                for (int i = 0; i < package.dependencies.Count; i++)
                {
                    var pack = GetPackage(package.dependencies[i]);
                    var subPackages = GetDependciesPackages(pack);
                    for (int j = 0; j < subPackages.Length; j++)
                    {
                        if (result.Contains(subPackages[j]))
                        {
                            continue;
                        }
                        result.Add(subPackages[j]);
                    }
                }
            }
            // The package is unmarked on the way out, so it can be expanded again when reached
            // through a later branch that is not a cycle.
            resolving.Remove(package);
            return result.ToArray();
        }
        #endregion
    }
}
