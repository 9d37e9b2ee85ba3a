using System;

namespace ElsaFen.Datable
{
    /// <summary>
    /// 按名字缓存的数据对象
    /// </summary>
    public interface IDatable : IDisposable
    {
        /// <summary>
        /// 数据名字(缓存的键)
        /// </summary>
        string name { get; }
    }
}
