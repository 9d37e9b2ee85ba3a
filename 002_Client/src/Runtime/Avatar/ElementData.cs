using System;

namespace ElsaFen.Avatar
{
    /// <summary>
    /// 混件元素数据(导入导出为 json)
    /// </summary>
    [Serializable]
    public class ElementData
    {
        /// <summary>
        /// 元素位置
        /// </summary>
        public int element;

        /// <summary>
        /// 名字
        /// </summary>
        public string name;

        /// <summary>
        /// 资源路径(本地文件时可上传)
        /// </summary>
        public string path;

        /// <summary>
        /// 是否启用
        /// </summary>
        public bool actived = true;
    }
}
