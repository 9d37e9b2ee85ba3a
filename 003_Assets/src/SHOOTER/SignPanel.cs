/*
 * Registers itself as SignPanel.Instance while alive and hides itself through GUIRoot when
 * close_btn is clicked; if close_btn is missing, the panel simply gets no close handler.
 */
using UnityEngine;

namespace SHOOTER
{
    /// <summary>
    /// 签到界面(大厅公告后或设置界面打开). 关闭按钮 close_btn.
    /// </summary>
    public class SignPanel : BEventListener
    {
        public static SignPanel Instance;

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
            // Cleared only when no newer panel has replaced it, so destroying an old copy does not
            // wipe the live reference.
            if (Instance == this)
            {
                Instance = null;
            }
        }

        public void Click(GameObject obj)
        {
            if (obj.name == "close_btn")
            {
                GUIRoot.HideGUI("SignPanel", true);
            }
        }
    }
}
