/*
 * Keeps one container file open for reading and writing and stores a byte array in it as chunks of
 * at most VFSSingleFileSize bytes, each at the offset the caller supplies in a VFSOptions.
 * WriteData fills in sort, lenght, name and vfsName on those options. ReadData takes the same
 * options back, orders them by sort and joins the chunks. Every write and read updates
 * lastAccessTime.
 */
using System;

using UnityEngine;
using System.IO;
using System.Collections.Generic;
using System.Linq;

namespace ElsaFen.Files
{

  
    public sealed class VFStream : IDisposable
    {
        private FileStream fileStream;

        public string name { get; }

        public string localtion { get; }

        public float lastAccessTime { get; private set; }

        public VFStream(string fileName)
        {
            this.name = fileName;
            this.localtion = AppConfig.GetLocalFilePath(fileName);
            // A missing file is created empty; an existing one is opened without truncation, so
            // chunks written earlier survive.
            if (!File.Exists(localtion))
            {
                this.fileStream = File.Create(localtion);
            }
            else
            {
                this.fileStream = new FileStream(localtion, FileMode.OpenOrCreate, FileAccess.ReadWrite);
            }

            this.lastAccessTime = Time.realtimeSinceStartup;
            this.fileStream.Seek(0, SeekOrigin.Begin);
        }

        public void WriteData(string name, byte[] bytes, params VFSOptions[] writeOptions)
        {
            var offset = 0;
            var size = Config<AppConfig>.instance.vfsOptions.VFSSingleFileSize;
            var indexOf = 0;
            var list = new List<VFSOptions>();
            // Example with 2500 bytes and a chunk size of 1024: chunks of 1024, 1024 and 452 bytes
            // use writeOptions[0], [1] and [2], so the caller must pass at least that many
            // options; empty bytes write nothing.
            while (offset < bytes.Length)
            {
                var options = writeOptions[indexOf];
                ///写入数量减去数据长度= 出现负数以剩余长度为准，否则以最小单位长度来写入
                var lenth = bytes.Length - offset > size ? size : bytes.Length - offset;

                // Each chunk goes to its own option's offset, so the chunks need not be contiguous
                // in the file.
                this.fileStream.Seek(options.offset, SeekOrigin.Begin);
                this.fileStream.Write(bytes, offset, lenth);
                this.fileStream.Flush();

                Client.Console.WriteLine($"{name} Write To VFS:{this.name} Sort:{indexOf} Offset:{options.offset}");


                // The chunk index recorded here is what ReadData sorts by to restore the original
                // order.
                options.sort = (byte)indexOf;
                options.lenght = lenth;
                options.name = name;
                options.vfsName = this.name;
                offset += size;
                indexOf++;
                list.Add(options);
            }

            this.lastAccessTime = Time.realtimeSinceStartup;
        }


        public byte[] ReadData(params VFSOptions[] options)
        {
            var list = options. ToList ();
            list.Sort(delegate (VFSOptions a, VFSOptions b)
            {
                if (a.sort > b.sort)
                {
                    return 1;
                }

                return -1;
            });
            // The result buffer is sized to the sum of the chunk lengths and filled chunk after
            // chunk in sort order.
            var data = new byte[list.Sum(x => x.lenght)];

            var size = Config<AppConfig>.instance.vfsOptions.VFSSingleFileSize;
            long readOffset = 0;
            for (var i = 0; i < list.Count; i++)
            {
                this.fileStream.Seek(list[i].offset, SeekOrigin.Begin);
                this.fileStream.Read(data, (int)readOffset, list[i].lenght);
                readOffset += list[i].lenght;

                Client.Console.WriteLine($"Read {list[i].name} Data With:{list[i].vfsName} Index:{list[i].sort} Offset:{list[i].offset} Lenght:{list[i].lenght}");
            }

            this.lastAccessTime = Time.realtimeSinceStartup;
            return data;
        }

        public void Dispose()
        {
            // After this the stream field is null, so the instance cannot be read or written
            // again.
            this.lastAccessTime = 0;
            this.fileStream.Flush();
            this.fileStream.Dispose();
            this.fileStream = null;
        }
    }
}
