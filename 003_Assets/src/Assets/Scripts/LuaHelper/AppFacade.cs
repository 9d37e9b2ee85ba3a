/*
 * Keeps one persistent object whose components act as shared managers, plus static token-login
 * settings. Instance creates it on first use, Awake keeps only the first facade alive across scene
 * loads, and GetManager adds each manager once so callers share it.
 */
using UnityEngine;

namespace SHOOTER
{
    /// <summary>
    /// 游戏门面. 承载各个管理器(组件)的常驻对象, 以及网页令牌登录的参数.
    /// </summary>
    public class AppFacade : MonoBehaviour
    {
        public static AppFacade _instance;

        /// <summary>
        /// 是否用令牌登录(否则用账号密码).
        /// </summary>
        public static bool IsToke = false;

        /// <summary>
        /// 外部传入的登录令牌.
        /// </summary>
        public static string GameToke = "";

        /// <summary>
        /// 当前门面, 没有时创建.
        /// </summary>
        public static AppFacade Instance
        {
            get
            {
                if (_instance == null)
                {
                    GameObject go = new GameObject("AppFacade");
                    // AddComponent runs Awake at once, which stores this component and applies
                    // DontDestroyOnLoad.
                    _instance = go.AddComponent<AppFacade>();
                }
                return _instance;
            }
        }

        void Awake()
        {
            if (_instance != null && _instance != this)
            {
                // Only the extra component is removed, so the first facade stays the single
                // instance.
                Destroy(this);
                return;
            }
            _instance = this;
            DontDestroyOnLoad(gameObject);
        }

        void OnDestroy()
        {
            if (_instance == this)
            {
                // Cleared only by the registered facade, so destroying a duplicate leaves the
                // instance in place.
                _instance = null;
            }
        }

        /// <summary>
        /// 取管理器组件, 没有时添加.
        /// </summary>
        public T GetManager<T>() where T : Component
        {
            T manager = GetComponent<T>();
            if (manager == null)
            {
                manager = gameObject.AddComponent<T>();
            }
            return manager;
        }
    }
}
