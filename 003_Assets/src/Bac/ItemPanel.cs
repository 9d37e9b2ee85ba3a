using UnityEngine;

namespace SHOOTER
{
    /// <summary>
    /// 背包界面(大厅 item_btn 打开). 关闭按钮 close_btn.
    /// </summary>
    public class ItemPanel : BEventListener
    {
        public static ItemPanel Instance;

        private LuaUIBehaviour lua_script_;

        void Awake()
        {
            Instance = this;
            lua_script_ = transform.GetComponent<LuaUIBehaviour>();
            Transform close_btn = transform.Find("close_btn");
            if (close_btn != null)
            {
                lua_script_.AddButtonEvent(close_btn.gameObject, "click", Click);
            }
        }

        void OnDestroy()
        {
            if (Instance == this)
            {
                Instance = null;
            }
        }

        public void Click(GameObject obj)
        {
            if (obj.name == "close_btn")
            {
                GUIRoot.HideGUI("ItemPanel", true);
            }
        }
    }
}
