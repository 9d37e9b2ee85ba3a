using System;

namespace ElsaFen
{
    /// <summary>
    /// 文件路径特性
    /// </summary>
    public sealed class PathOptions : Attribute
    {
        /// <summary>
        /// 资源路径类型
        /// </summary>
        [Flags]
        public enum Localtion
        {
            /// <summary>
            /// 编辑项目
            /// </summary>
            Project = 1 << 1,

            /// <summary>
            /// 打包
            /// </summary>
            Packaged = 1 << 2,

            /// <summary>
            /// 导出项目
            /// </summary>
            Internal = 1 << 3,

            /// <summary>
            /// 外部文件
            /// </summary>
            File = 1 << 4,
        }

        /// <summary>
        /// 文件路径
        /// </summary>
        public string filepath { get; }
        /// <summary>
        /// 文件读写类型
        /// </summary>
        public Localtion localtion { get; }

        /// <summary>
        /// Localtion members start at 2 (1 &lt;&lt; 1), so no member is 1 and several can be
        /// combined, e.g. Project | File = 18. The path is stored exactly as given.
        /// </summary>
        public PathOptions(string path, Localtion localtion)
        {
            this.filepath = path;
            this.localtion = localtion;
        }
    }
}
