namespace ElsaFen.Files
{
    /// <summary>
    /// One stored chunk of a file. The caller presets offset, and WriteData fills in sort, lenght,
    /// name and vfsName.
    /// </summary>
    public sealed class VFSOptions
    {
        /// <summary>
        /// 写入顺序
        /// </summary>
        public byte sort;

        /// <summary>
        /// 文件内容的名称
        /// </summary>
        public string name;

        /// <summary>
        ///  VFS 偏移量
        /// </summary>
        public int offset;

        /// <summary>
        ///  虚拟文件长度
        /// </summary>
        public int lenght;

        /// <summary>
        /// VFS文件名称
        /// </summary>
        public string vfsName;

        /// <summary>
        /// 文件临时使用字段
        /// </summary>
        public uint version;
        public uint crc;
    }
}
