using System;

namespace ElsaFen
{
    /// <summary>
    /// 对象池接口
    /// </summary>
    public abstract class ObjectPooled<T> : IDisposable
    {
        /// <summary>
        /// 创建对象
        /// </summary>
        /// <returns></returns>
        public abstract T Create();
        /// <summary>
        /// 对象加入池中
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public abstract void Enqueue(T obj);
        /// <summary>
        /// 从池中获取对象
        /// </summary>
        /// <returns></returns>
        public abstract T Dequeue();
        /// <summary>
        /// 清空对象池
        /// </summary>
        public abstract void Dispose();
    }
}
