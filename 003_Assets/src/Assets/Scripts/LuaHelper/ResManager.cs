/*
 * Creates unit models and effects from prefabs under Resources and keeps hidden effects in
 * per-name pools for reuse. Create is the shared loader. CreateEffect first takes from the pool
 * that DeleteEffect fills, and both key that pool by the object's name, which Create sets to the
 * requested resource name. UnitRoot supplies a scene root on demand.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SHOOTER.Framework
{
    /// <summary>
    /// 资源管理器. 角色模型(Resources/Unit/)和特效(Resources/Effect/)的创建与回收; 场景里的模型挂在 UnitRoot 下.
    /// </summary>
    public class ResManager : MonoBehaviour
    {
        public const string UNIT_PATH = "Unit/";
        public const string EFFECT_PATH = "Effect/";

        private Transform unit_root_;
        /// <summary>
        /// Effect name to hidden instances waiting for reuse. Entries can turn into destroyed
        /// objects, which CreateEffect prunes before taking one.
        /// </summary>
        private readonly Dictionary<string, List<GameObject>> effect_pool_ = new Dictionary<string, List<GameObject>>();

        /// <summary>
        /// 当前场景里放模型和特效的根节点, 没有时创建.
        /// </summary>
        public Transform UnitRoot
        {
            get
            {
                // Unity's null check is also true after the root object has been destroyed, for
                // example by a scene change, so a fresh root is created in that case too.
                if (unit_root_ == null)
                {
                    unit_root_ = new GameObject("UnitRoot").transform;
                }
                return unit_root_;
            }
        }

        /// <summary>
        /// 创建角色模型(带 unit 组件). 找不到模型资源时创建空对象.
        /// </summary>
        public GameObject CreateUnit(string res, bool active)
        {
            GameObject obj = Create(UNIT_PATH, res);
            if (obj.GetComponent<unit>() == null)
            {
                obj.AddComponent<unit>();
            }
            obj.SetActive(active);
            return obj;
        }

        /// <summary>
        /// 创建特效; 先用回收池里的. pooled: 从池里取出的同名特效是否可用.
        /// </summary>
        public GameObject CreateEffect(string name, bool pooled)
        {
            List<GameObject> pool;
            if (effect_pool_.TryGetValue(name, out pool))
            {
                pool.RemoveAll(o => o == null);
                if (pool.Count > 0)
                {
                    // Takes the last entry so removal does not shift the list. The instance is
                    // detached from the manager and shown again before it is handed back.
                    GameObject cached = pool[pool.Count - 1];
                    pool.RemoveAt(pool.Count - 1);
                    cached.transform.parent = null;
                    cached.SetActive(true);
                    return cached;
                }
            }
            return Create(EFFECT_PATH, name);
        }

        /// <summary>
        /// 回收特效: 隐藏后放进池里, 下次 CreateEffect 同名时复用.
        /// </summary>
        public void DeleteEffect(GameObject obj)
        {
            if (obj == null)
            {
                return;
            }
            obj.SetActive(false);
            // While pooled, the hidden instance sits under this manager's object; its name stays
            // unchanged so it can be found again under the same key.
            obj.transform.parent = transform;
            List<GameObject> pool;
            if (!effect_pool_.TryGetValue(obj.name, out pool))
            {
                pool = new List<GameObject>();
                effect_pool_[obj.name] = pool;
            }
            pool.Add(obj);
        }

        private static GameObject Create(string path, string name)
        {
            GameObject prefab = Resources.Load<GameObject>(path + name);
            GameObject obj = prefab != null ? Object.Instantiate(prefab) : new GameObject();
            // Renaming drops Unity's "(Clone)" suffix, so obj.name equals the requested name and
            // DeleteEffect files it under the key CreateEffect looks up. A missing prefab still
            // yields an empty object with that name.
            obj.name = name;
            return obj;
        }
    }
}
