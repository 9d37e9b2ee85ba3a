/*
 * Holds IDatable objects passed between scenes in insertion order. Enqueue ignores null and an
 * object already held. Both TryGetAndRemove overloads scan from the oldest entry for the first
 * item that is a T and matches the name or predicate, then remove and return it, so each object
 * can be taken only once.
 */
using System;
using System.Collections.Generic;
using ElsaFen.Datable;

namespace ElsaFen.Cache
{
    /// <summary>
    /// 跨场景缓存，取出后即从缓存中移除
    /// </summary>
    public sealed class DataCacheing : Singleton<DataCacheing>
    {
        private readonly List<IDatable> datables = new List<IDatable>();

        /// <summary>
        /// 添加缓存
        /// </summary>
        /// <param name="datable"></param>
        public void Enqueue(IDatable datable)
        {
            if (datable == null || datables.Contains(datable))
            {
                return;
            }

            datables.Add(datable);
        }

        /// <summary>
        /// 按名字取出(并移除)最早加入的 T
        /// </summary>
        public bool TryGetAndRemove<T>(string name, out T result) where T : IDatable
        {
            return TryTake<T>(x => x.name == name, out result);
        }

        /// <summary>
        /// 按条件取出(并移除)最早加入的 T
        /// </summary>
        public bool TryGetAndRemove<T>(Func<T, bool> func, out T result) where T : class, IDatable
        {
            return TryTake(func, out result);
        }

        private bool TryTake<T>(Func<T, bool> match, out T result) where T : IDatable
        {
            for (int i = 0; i < datables.Count; i++)
            {
                // The type test runs first, so the predicate only sees items of T; entries of
                // other types are skipped, not removed.
                if (datables[i] is T item && match(item))
                {
                    // RemoveAt keeps the remaining entries in their original order, so the next
                    // search still starts from the oldest.
                    datables.RemoveAt(i);
                    result = item;
                    return true;
                }
            }

            result = default;
            return false;
        }
    }
}
