/*
 * Hands out an asset: GameObjects are cloned, other assets are returned as they are; each handout
 * adds to refCount and records the instance ID, and a non-null bind releases it via
 * Client.Resource.Release when bind is destroyed.
 */
using UnityEngine;

namespace ElsaFen.Resource
{
    sealed partial class BundleRefrence
    {
        /// <summary>
        /// 取出资源：预制体克隆一份，其它资源直接使用；记录引用，Release 时减去；有 bind 时随 bind 销毁而释放
        /// </summary>
        private T Instantiate<T>(Object obj, GameObject bind) where T : Object
        {
            if (obj == null)
            {
                return null;
            }
            var target = obj is GameObject ? Object.Instantiate(obj) : obj;
            refCount++;
            instance_id_List.Add(target.GetInstanceID());
            if (bind != null)
            {
                Client.Tools.DestroyCallback(bind, () => Client.Resource.Release(target));
            }
            return target as T;
        }
    }
}
