/*
 * Finds which packages of a module must be downloaded by comparing the server's file list with the
 * local copy, and reports how many there are and their total size. Create registers one runnable
 * per module key in RunnableManager, so repeated checks for a module share one download. The work
 * runs as DownloadFileList, and its outcome is left in result or stored as an exception.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using ElsaFen.Execute;

namespace ElsaFen.Resource
{

    public class CheckUpdateRunnable : Runnable<List<PackageInfo>>
    {
        private string current_module;

        /// <summary>
        /// result starts as an empty list, so this stays false until a check finds something, and
        /// also after a failed check.
        /// </summary>
        public bool EnsureNeedUpdateAssets()
        {
            return result.Count > 0;
        }

        /// <summary>
        /// Converts total bytes to megabytes, truncated to two decimals: 1,234,567 bytes is 1.1773
        /// MB, times 100 is 117.73, cut to 117, giving 1.17.
        /// </summary>
        public float GetUpdateLength()
        {
            return (int)(result.Sum(x => x.length) / 1024f / 1024f * 100f) / 100f;
        }

        public CheckUpdateRunnable()
        {
            SetResult(new List<PackageInfo>());
        }

        internal static CheckUpdateRunnable Create(string module)
        {
            // An existing runnable under this key is returned as is. Only a new one gets a module
            // and a queued download.
            if (Client.Running.TryGetOrCreate<CheckUpdateRunnable>($"[CHECK UPDATE]{module}", out var checkRunnable))
            {
                return checkRunnable;
            }
            checkRunnable.current_module = module;
            checkRunnable.Execute(checkRunnable.DownloadFileList);

            return checkRunnable;
        }

        private IEnumerator DownloadFileList()
        {
            var fileListName = AppConfig.GetModuleFileListName(current_module);
            var task = Client.Web.Get(AppConfig.GetHotfixAssetPath(fileListName), string.Empty);
            yield return task.Waitting();
            if (!task.EnsureExecutedSuccessful())
            {
                SetResult(new Exception(task.result));
                yield break;
            }
            Client.Console.WriteLine("检查资源文件：" + fileListName + " remote:" + task.result);
            List<PackageInfo> needUpdateAssets = new List<PackageInfo>();
            var fileList = Newtonsoft.Json.JsonConvert.DeserializeObject<List<PackageInfo>>(task.result);
            // The local list is stored with version and crc 0. With no local copy, every remote
            // package counts as needed.
            if (!Client.File.Exists(fileListName, 0, 0))
            {
                needUpdateAssets.AddRange(fileList);
            }
            else if (!Client.File.ReadData(fileListName, 0, 0).GetString().TryGetJson<List<PackageInfo>>(out var oldLists))
            {
                Client.Window.Toast("读取文件列表失败！");
                needUpdateAssets.AddRange(fileList);
            }
            else
            {
                Client.Console.WriteLine("对比文件列表！");
                for (int i = 0; i < fileList.Count; i++)
                {
                    var oldPackage = oldLists.Find(x => x.name == fileList[i].name);
                    // A package is needed when it is new on the server or its version or crc
                    // differs. Packages found only in the old list are ignored.
                    if (oldPackage == null || oldPackage.version != fileList[i].version || fileList[i].crc != oldPackage.crc)
                    {
                        needUpdateAssets.Add(fileList[i]);
                        continue;
                    }
                }
            }
            
            Client.Console.WriteLine("update count:" + needUpdateAssets.Count);
            SetResult(needUpdateAssets);
        }

        /// <summary>
        /// Shared instance whose result stays an empty list, so it reports no update and a length
        /// of 0.
        /// </summary>
        public static CheckUpdateRunnable NoUpdateRequired = new CheckUpdateRunnable();
    }
}
