using UnityEngine;

namespace ElsaFen.Resource
{
    sealed partial class BundleRefrence
    {
        /// <summary>
        /// 取出资源：预制体克隆一份，其它资源直接使用；记录引用，Release 时减去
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
            return target as T;
        }
    }
}
