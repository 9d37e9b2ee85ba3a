/*
 * Gives static access to the managers; each getter goes through AppFacade.Instance.GetManager, so
 * the first call to any of them creates the facade if needed and adds that manager component, and
 * later calls return the same component.
 */
using SHOOTER.Framework;
using UnityEngine;

namespace SHOOTER
{
    /// <summary>
    /// 管理器入口. 各管理器是 AppFacade 对象上的组件.
    /// </summary>
    public static class LuaHelper
    {
        /// <summary>
        /// 克隆一个对象(放在场景根上, 由调用者设置父节点).
        /// </summary>
        public static GameObject Instantiate(GameObject prefab)
        {
            return UnityEngine.Object.Instantiate(prefab);
        }

        public static TimerManager GetTimerManager()
        {
            // A manager whose component was destroyed is added again on the next call, since
            // GetManager then sees it as missing.
            return AppFacade.Instance.GetManager<TimerManager>();
        }

        public static NetManager GetNetManager()
        {
            return AppFacade.Instance.GetManager<NetManager>();
        }

        public static MessageManager GetMessageManager()
        {
            return AppFacade.Instance.GetManager<MessageManager>();
        }

        public static SoundManager GetSoundManager()
        {
            return AppFacade.Instance.GetManager<SoundManager>();
        }

        public static MapManager GetMapManager()
        {
            return AppFacade.Instance.GetManager<MapManager>();
        }

        public static ResManager GetResManager()
        {
            return AppFacade.Instance.GetManager<ResManager>();
        }

        public static ShareManager GetShareManager()
        {
            return AppFacade.Instance.GetManager<ShareManager>();
        }

        public static ToolManager GetToolManager()
        {
            return AppFacade.Instance.GetManager<ToolManager>();
        }

        public static TweenManager GetTweenManager()
        {
            return AppFacade.Instance.GetManager<TweenManager>();
        }

        public static PanelManager GetPanelManager()
        {
            // Adding PanelManager runs its Awake, which computes wh before this call returns.
            return AppFacade.Instance.GetManager<PanelManager>();
        }
    }
}
