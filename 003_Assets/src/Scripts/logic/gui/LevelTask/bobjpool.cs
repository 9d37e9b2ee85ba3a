/*
 * Maps the ids it hands out to GameObjects and sets each object's local position or scale by id.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SHOOTER
{
    /// <summary>
    /// 按 id 保存对象, 按 id 设置其位置和缩放.
    /// </summary>
    public class bobjpool
    {
        private readonly Dictionary<int, GameObject> objs_ = new Dictionary<int, GameObject>();
        private int next_id_ = 0;

        /// <summary>
        /// 加入对象, 返回其 id.
        /// </summary>
        public int add(GameObject obj)
        {
            // Incrementing first makes the first id 1, so 0 never names an object, and ids are not
            // reused after remove.
            next_id_++;
            objs_[next_id_] = obj;
            return next_id_;
        }

        public GameObject get(int id)
        {
            GameObject obj;
            // TryGetValue leaves obj null on a miss, so an unknown id returns null.
            objs_.TryGetValue(id, out obj);
            return obj;
        }

        public void remove(int id)
        {
            objs_.Remove(id);
        }

        public void set_localPosition(int id, float x, float y, float z)
        {
            GameObject obj = get(id);
            // Unity's == on a GameObject also treats a destroyed object as null, so an id whose
            // object was destroyed is skipped.
            if (obj != null)
            {
                obj.transform.localPosition = new Vector3(x, y, z);
            }
        }

        public void set_localScale(int id, float x, float y, float z)
        {
            GameObject obj = get(id);
            if (obj != null)
            {
                obj.transform.localScale = new Vector3(x, y, z);
            }
        }
    }
}
