/*
 * Downloads a set of packages with MultiFileDownload and then rewrites the local file list of each
 * affected module. Create keys the runnable by the concatenated package names, waits on the
 * download and then refreshes the lists. Success is taken from the download runnable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace ElsaFen.Resource
{
    using Execute;
    using Transport;

    /// <summary>
    /// 更新列表中的资源
    /// </summary>
    public class UpdateResourceRunnable : Runnable, IDisposable
    {
        private MultiFileDownload runnable;
        
        public static UpdateResourceRunnable Create(params PackageInfo[] packages)
        {
            UpdateResourceRunnable op;
            // Names are joined with no separator. Example: "a.ab" and "b.ab" give the key "[UPDATE
            // RESOURCES LIST]a.abb.ab".
            var names = string.Join("", packages.Select(x => x.name));
            if (Client.Running.TryGetOrCreate($"[UPDATE RESOURCES LIST]{names}", out op))
            {
                return op;
            }
            /*
             * 开始下载
             */
            op.runnable = MultiFileDownload.Create(packages);
            op.Execute(op.runnable.Waitting);
            op.Execute(() => { op.RefreshLocalFileList(); });
            return op;
        }

        public Runnable ListenerProgres(Action<float> callback)
        {
            runnable.ListenerProgres(callback);
            return this;
        }
        

        public override bool EnsureExecutedSuccessful()
        {
            return runnable.EnsureExecutedSuccessful();
        }

        /*
         * 更新本地文件列表
         */
        private void RefreshLocalFileList()
        {
            // Each downloaded package replaces any entry of the same name in its module's list.
            // Example: a new "hero.ab" in module "ui" removes the old "hero.ab" from the ui list
            // and appends the new one.
            var packages = runnable.result.Select(x => x.package).ToList();//采集此次更新的模块列表
            var fileLists = new Dictionary<string, List<PackageInfo>>();
            foreach (PackageInfo package in packages)
            {
                if (!fileLists.TryGetValue(package.module, out var list))
                {
                    var fileName = AppConfig.GetModuleFileListName(package.module);
                    // A missing or unparsable module list starts empty, so the rewritten file
                    // holds only this update's packages.
                    if (!Client.File.Exists(fileName) || !Client.File.ReadData(fileName).GetString().TryGetJson(out list))
                    {
                        list = new List<PackageInfo>();
                    }
                    fileLists.Add(package.module, list);
                }
                list.RemoveAll(x => x.name == package.name);
                list.Add(package);
            }

            //遍历所有自模块产生新列表
            foreach (var packageVar in fileLists)
            {
                // Only modules touched by this update are written back, each as a JSON array.
                string json = JsonConvert.SerializeObject(packageVar.Value);
                byte[] bytes = json.GetBytes();
                Client.File.WriterData(AppConfig.GetModuleFileListName(packageVar.Key), bytes);
                Client.Console.WriteLine($"更新{AppConfig.GetModuleFileListName(packageVar.Key)}文件列表{json}");
            }
        }
    }
}
