/*
 * Stores files either as plain files under the local file path or, when isUseVFS is set, packed
 * into large .vfs containers indexed by a JSON list of VFSOptions slots kept in vfs.ini. Each
 * container is split into VFSFileCount slots of VFSSingleFileSize bytes. A write first frees the
 * file's old slots through Delete, then takes a container with enough free space from GetStream,
 * hands it the needed free slots and saves the index. A read looks the slots up by name and reuses
 * or opens a cached VFStream; OnUpdate closes streams idle longer than IOCacheTime, and APP_QUIT
 * closes all of them.
 */
using System;

using UnityEngine;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using ElsaFen.Execute;

namespace ElsaFen.Files
{


    internal sealed class VFSManager : Singleton<VFSManager>
    {
        /// <summary>
        /// Seconds a cached VFStream may go unaccessed before OnUpdate disposes it, measured
        /// against Time.realtimeSinceStartup.
        /// </summary>
        private float cacheTime;
        /// <summary>
        /// Capacity of one container in bytes, slot size times slot count, e.g. 1024 × 64 = 65536.
        /// </summary>
        private int vfsAllSize;
        private int vfsFileCount;

        /// <summary>
        /// Bytes per slot; also the stride between slot offsets inside a container.
        /// </summary>
        private int vfsFileLenght;
        /// <summary>
        /// When false, every public method falls through to plain File calls and the slot index is
        /// not consulted.
        /// </summary>
        private bool isUseVfs;



        /// <summary>
        /// Open container streams, looked up by container name so each container has at most one
        /// stream here.
        /// </summary>
        private List<VFStream> vfsList;
        /// <summary>
        /// Slot index for every container; a slot with lenght 0 is free.
        /// </summary>
        private           List<VFSOptions> optionsList;
        /// <summary>
        /// The index is loaded once here, and the quit handler and per-frame update are registered
        /// for the singleton's lifetime.
        /// </summary>
        public VFSManager()
        {
            vfsList = new List<VFStream>();
            var cfg = AppConfig.GetLocalFilePath("vfs.ini");
            if (File.Exists(cfg))
            {
                this.optionsList = Newtonsoft.Json.JsonConvert.DeserializeObject<List<VFSOptions>>(File.ReadAllText(cfg));
            }
            else
            {
                this.optionsList = new List<VFSOptions>();
            }

            this.vfsFileLenght = Config<AppConfig>.instance.vfsOptions .VFSSingleFileSize;
            this.vfsFileCount = Config<AppConfig>.instance.vfsOptions.VFSFileCount;
            this.cacheTime = Config<AppConfig>.instance.vfsOptions.IOCacheTime;
            this.vfsAllSize = this.vfsFileLenght * this.vfsFileCount;
            this.isUseVfs = Config<AppConfig>.instance.vfsOptions.isUseVFS;

            Client.Events.Register("APP_QUIT", Dispose);

            Client.Tools.AddUpdate(OnUpdate);
        }


        /// <summary>
        /// Walks backwards so RemoveAt does not skip the next entry; e.g. with cacheTime 30, a
        /// stream last touched at 100 s is disposed on the first frame after 130 s.
        /// </summary>
        private void OnUpdate()
        {
            if (vfsList == null|| vfsList .Count==0)
            {
                return;
            }
            for (var i = vfsList.Count - 1; i >= 0; i--)
            {
                if (Time.realtimeSinceStartup - vfsList[i].lastAccessTime < this.cacheTime)
                {
                    continue;
                }
                vfsList[i].Dispose();
                vfsList.RemoveAt(i);
            }
        }

        private void SaveOptions()
        {
            var cfg = AppConfig.GetLocalFilePath("vfs.ini");
            File.WriteAllText(cfg,Newtonsoft.Json.JsonConvert.SerializeObject(optionsList));
            Client.Console.WriteLine("Saveed VFS Config:" + cfg);
        }

        /// <summary>
        /// Only streams are released; optionsList stays in memory, so a later read reopens the
        /// container.
        /// </summary>
        private void Dispose(object o)
        {
            for (var i = 0; i < vfsList.Count; i++)
            {
                vfsList[i].Dispose();
            }

            vfsList.Clear();
        }

        public void OpenFileWindow(string path)
        {
            Application.OpenURL("file://" + Path.GetDirectoryName(AppConfig.GetLocalFilePath(path)));
        }

        /// <summary>
        /// In VFS mode existence means some slot in the index carries this name; the container file
        /// itself is not checked.
        /// </summary>
        public bool Exists(string fileName, uint version = 0, uint crc = 0)
        {
            if (!isUseVfs)
            {
                return File.Exists(AppConfig.GetLocalFilePath(fileName));
            }

            return     this.  optionsList. Where(x=>x.name==fileName).Count ()>0;
        }
        public bool Delete(string fileName)
        {
            if (!isUseVfs)
            {
                // Existence is read before deleting so the return value reports whether there was
                // anything to delete.
                var exists = File.Exists(AppConfig.GetLocalFilePath(fileName));
                File.Delete(AppConfig.GetLocalFilePath(fileName));
                return exists;
            }
            var options =this.  optionsList. Where(x=>x .name ==fileName).ToList();
            ///清理包含该文件的所有vfs配置索引，vfs里面数据保留，因为太大不方便真的删除vfs包,vfs可以在主机端使用正整除方式再次整理
            foreach (var op in options)
            {
                op.sort = 0;
                op.lenght = 0;
                op.name = string.Empty;
            }

            // The index is rewritten only when at least one slot was freed.
            if (options.Count > 0)
            {
                this.SaveOptions();
            }
            return options.  Count() > 0;
        }
        /// <summary>
        /// In VFS mode all slots carrying the name are passed together to the stream of the first
        /// slot's container, and a missing name throws FileNotFoundException.
        /// </summary>
        public byte[] ReadData(string fileName, uint version = 0, uint crc = 0)
        {
            if (!isUseVfs)
            {
                return File.ReadAllBytes(AppConfig.GetLocalFilePath(fileName));
            }
            var options = this.optionsList.Where(x => x.name == fileName).ToArray();
            if (options == null || options.Length == 0)
            {
                throw new FileNotFoundException(fileName);
            }

            // A stream opened here is cached, so OnUpdate later closes it once idle.
            var vfs = vfsList.Find(x => x.name == options[0].vfsName);
            if (vfs == null)
            {
                vfs = new VFStream(options[0].vfsName);
                vfsList.Add(vfs);
            }

            return vfs.ReadData(options);
        }

        public Runnable<byte[]> ReadDataAsync(string fileName, uint version = 0, uint crc = 0)
        {
            // A read already pending under the same fileName is returned instead of starting
            // another; writes use a "[VFS WRITE]" prefixed key, so the two never share a runnable.
            if (Client.Running.TryGetOrCreate<Runnable<byte[]>>(fileName, out var runnable))
            {
                return runnable;
            }

            runnable.Execute(ReadAfterFrame);
            return runnable;

            /// <summary>
            /// 等一帧读取唯一读取，因为如果写入就不能同时读取
            /// </summary>
            /// <returns></returns>
            System.Collections.IEnumerator ReadAfterFrame()
            {
                yield return new WaitForEndOfFrame();
                runnable.SetResult(this.ReadData(fileName, version, crc));
            }
        }

        /// <summary>
        /// Chooses the container for a write of lenght bytes. Free space per container is
        /// vfsAllSize minus the slots with data times slot size: with 64 slots of 1024 bytes and 60
        /// in use, 4096 bytes remain, so a 5000-byte write skips it. With no fitting container a
        /// new one is created with all slots free and the index saved. The lock on the singleton
        /// serialises callers that reach here from other threads.
        /// </summary>
        private VFStream GetStream(int lenght)
        {
            ///因为其他系统可能会写入vfs不同文件里面，避免对象重复占用导致数据出错的，统一加一次线程锁避免同时写入相同文件
            lock (Singleton<VFSManager>.instance)
            {
                // Groups the flat slot list by container so each container's usage can be
                // measured.
                var files = new Dictionary<string, List<VFSOptions>>();

                ///整理配置文件和游戏里面的对应关系
                for (var i = 0; i < optionsList.Count; i++)
                {
                    if (!files.TryGetValue(optionsList[i].vfsName, out var options))
                    {
                        files.Add(optionsList[i].vfsName, options = new List<VFSOptions>());
                    }

                    options.Add(optionsList[i]);
                }

                VFStream vfsStream = null;
                foreach (var options in files.Values)
                {
                    ///获取配置文件有数据的总大小，如果不等于总VFS缓存大小，说明VFS还有空间都不要
                    var usedSize = options.Count(x => x.lenght > 0) * vfsFileLenght;

                    ///减去有缓存的VFS大小，如果还有剩余来最小存放单位保存，允许写入
                    if ((vfsAllSize - usedSize) >= lenght)
                    {
                        // Reuses an open stream for the chosen container, otherwise opens and
                        // caches one.
                        vfsStream = vfsList.Find(x => x.name == options[0].vfsName);
                        if (vfsStream == null)
                        {
                            vfsList.Add(vfsStream = new VFStream(options[0].vfsName));
                        }
                        break;
                    }
                }

                // No existing container has room, so a new one is named from the current time down
                // to ten-thousandths of a second.
                if (vfsStream == null)
                {
                    //首个VFS文件名是否要定义的有意义
                    var name = DateTime.Now.ToString("yyyyMMddHHmmssffff") + ".vfs";

                    ///数据写入vfs文件
                    vfsList.Add(vfsStream = new VFStream(name));
                    Client.Console.WriteLine("create new vfs name:" + name);

                    ///写入配置文件 
                    ///每个VFS被分割多个最小存放单位，这个最小单位跟区块大小之间的关系，还是没想好是否要保持一致
                    ///VFS最大缓存文件跟配置文件最小数量的关系，按vfs最大缓存来推算 出配置文件最小数量
                    ///基本规则1个区块能写入1/vfs单位的数据，也就是说区块越大可写入的区块越大才是合理的，大小文件都能支持
                    ///如果VFS缓存，会消耗操作系统内存
                    for (var i = 0; i < vfsFileCount; i++)
                    {
                        // Slots are laid out back to back, e.g. offsets 0, 1024, 2048 for
                        // 1024-byte slots, each unnamed and free.
                        optionsList.Add(new VFSOptions()
                        {
                            ///VFS 偏移量
                            offset = i * vfsFileLenght,
                            ///存储文件名
                            name = string.Empty,
                            ///VFS文件名
                            vfsName = vfsStream.name,
                            ///读写文件长度
                            lenght = 0,
                            ///写入顺序
                            sort = 0
                        });
                    }

                    SaveOptions();
                }
                return vfsStream;
            }
        }

        /// <summary>
        /// 优化读写次数，不提供异步读写大文件
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="bytes"></param>
        public void WriterData(string fileName, byte[] bytes, uint version = 0, uint crc = 0)
        {
            // Plain mode writes the whole file at once, replacing any existing content.
            if (!isUseVfs)
            {
                File.WriteAllBytes(AppConfig.GetLocalFilePath(fileName), bytes);
                return;
            }

            // Freeing the old slots first lets them count as free space below and stops reads from
            // matching the previous copy.
            Delete(fileName);

            ///找到VFS文件带写入空间，没有就生成新的文件
            var vfsWrite = GetStream(bytes.Length);

            ///找到VFS文件最小单元没使用的
            ///这个地方还不是很明白要不要用最小单元长度去验证是否有空间
            ///因为已知文件不是最小单元长度的整数
            var count = bytes.Length / vfsFileLenght;


            // Rounds up to whole slots: 2500 bytes with 1024-byte slots gives 2 then 3, while
            // exactly 2048 stays at 2.
            count += bytes.Length - (count) * vfsFileLenght > 0 ? 1 : 0;
            // Free slots of the chosen container; this LINQ query is deferred, so each Count() and
            // ElementAt below re-runs it over optionsList.
            var options = this.optionsList.Where(x => x.lenght == 0 && x.vfsName == vfsWrite.name);


            ///配置文件里面VFS数据包有没属于的位置不是最小单元数的倍数都要拒绝写入
            if (options == null || options.Count() == 0 || options.Count() < count)
            {
                // Thrown when the container has fewer free slots than the rounded-up count; the
                // message carries the three checks as booleans.
                throw new Exception($"{"vfs error"} {options == null} {options.Count() == 0} {options.Count() < count}");
            }

            // Takes the first count free slots in index order, not necessarily adjacent ones.
            var array = new VFSOptions[count];
            for (var o = 0; o < array.Length; o++)
            {
                array[o] = options.ElementAt(o);
            }


            ///写入数据到vfs
            vfsWrite.WriteData(fileName, bytes, array);


            // Persists optionsList to vfs.ini after the stream write.
            this.SaveOptions();
        }

        public Runnable WriteDataAsync(string fileName, byte[] bytes, uint version = 0, uint crc = 0)
        {
            // While a write for this file is pending, a second call gets that pending runnable
            // back, and its own bytes are not written.
            if (Client.Running.TryGetOrCreate<Runnable>("[VFS WRITE]" + fileName, out var runnable))
            {
                return runnable;
            }

            runnable.Execute(WriteAfterFrame);
            return runnable;

            /// <summary>
            /// 等一帧写入唯一写入，因为如果读就不能同时写入
            /// </summary>
            /// <returns></returns>
            System.Collections.IEnumerator WriteAfterFrame()
            {
                yield return new WaitForEndOfFrame();
                //虚拟文件系统
                this.WriterData(fileName, bytes, version, crc);
                // The runnable's result is the byte array that was written.
                runnable.SetResult(bytes);
            }
        }
    }
}
