/*
 * Base for panels shown through GUIRoot, which calls OnParam after a panel is created and again
 * each time it is shown. It also gives subclasses helpers to set label text, register NGUI clicks
 * and play sounds through the shared sound manager. SetText logs an error, tagged with the
 * object's name, rather than throw when the node or label is missing.
 */
using UnityEngine;

namespace SHOOTER
{
    /// <summary>
    /// 界面基类. GUIRoot.ShowGUI 创建界面后(Awake 之后)调用 OnParam 传入参数; 再次显示同一界面时也调用.
    /// </summary>
    public class BEventListener : MonoBehaviour
    {
        /// <summary>
        /// 显示界面时的参数(没有参数时为空数组).
        /// </summary>
        public virtual void OnParam(params object[] param)
        {
        }

        /// <summary>
        /// 按钮点击(由各界面通过 LuaUIBehaviour.AddButtonEvent 登记).
        /// </summary>
        protected virtual void OnClick(GameObject obj)
        {
        }

        /// <summary>
        /// 设置节点上 UILabel 的文字.
        /// </summary>
        public void SetText(Transform t, string text)
        {
            if (t == null)
            {
                // The text is included in the log so the failed call can be found. Nothing is
                // changed.
                Debug.LogError(name + ".SetText: no node for \"" + text + "\"");
                return;
            }
            // A node without a UILabel passes null to the overload below, which logs and returns.
            SetText(t.GetComponent<UILabel>(), text);
        }

        public void SetText(UILabel label, string text)
        {
            if (label == null)
            {
                Debug.LogError(name + ".SetText: no label for \"" + text + "\"");
                return;
            }
            label.text = text;
        }

        /// <summary>
        /// 登记对象的点击回调(NGUI UIEventListener).
        /// </summary>
        public void RegisterOnClick(GameObject go, UIEventListener.VoidDelegate func)
        {
            // Plain assignment replaces any click handler already on go, so only the latest func
            // runs.
            UIEventListener.Get(go).onClick = func;
        }

        public void PlaySound(string name)
        {
            LuaHelper.GetSoundManager().play_sound(name);
        }
    }
}
