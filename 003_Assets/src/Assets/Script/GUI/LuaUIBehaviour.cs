/*
 * Sits on each panel root and turns NGUI input into plain callbacks. AddButtonEvent maps an event
 * name to one NGUI hook on a child object. AddButtonSoundEvent wraps the callback so that a sound
 * plays first. AddEvent forwards the root's own click, drag and press to same-named methods on its
 * components through SendMessage. Each registration replaces the handler that was on that hook
 * before it.
 */
using System;
using UnityEngine;

namespace SHOOTER
{
    /// <summary>
    /// 界面事件组件(每个界面根节点上一个). 给界面里的对象登记点击, 拖动等回调, 播放界面音效.
    /// </summary>
    public class LuaUIBehaviour : MonoBehaviour
    {
        /// <summary>
        /// 给对象登记回调. evt:
        /// "click" 点击; "press" 按下; "drag" 拖动; "onDragFinished" 滚动视图拖动结束(对象带 UIScrollView);
        /// "UIInput" 输入框提交(对象带 UIInput); "UIInputChange" 输入框内容改变. 同一对象同一事件再次登记时替换.
        /// </summary>
        public void AddButtonEvent(GameObject go, string evt, Action<GameObject> func)
        {
            if (go == null)
            {
                // With a null object nothing is registered. The error names this panel and the
                // event.
                Debug.LogError(name + ".AddButtonEvent: null object for " + evt);
                return;
            }
            switch (evt)
            {
                case "click":
                    // Wraps func because UIEventListener wants its own delegate type. Assignment
                    // drops any earlier click handler on go.
                    UIEventListener.Get(go).onClick = obj => func(obj);
                    break;
                case "press":
                    // Only the press going down calls func. Releases are ignored.
                    UIEventListener.Get(go).onPress = (obj, pressed) => { if (pressed) func(obj); };
                    break;
                case "drag":
                    // The drag delta is discarded, so func only learns which object was dragged.
                    UIEventListener.Get(go).onDrag = (obj, delta) => func(obj);
                    break;
                case "onDragFinished":
                    {
                        UIScrollView view = go.GetComponent<UIScrollView>();
                        if (view == null)
                        {
                            Debug.LogError(go.name + " has no UIScrollView");
                            // Without a UIScrollView the event is not registered, and the method
                            // returns.
                            return;
                        }
                        // The callback receives go itself, because onDragFinished carries no
                        // object.
                        view.onDragFinished = () => func(go);
                        break;
                    }
                case "UIInput":
                case "UIInputChange":
                    {
                        UIInput input = go.GetComponent<UIInput>();
                        if (input == null)
                        {
                            Debug.LogError(go.name + " has no UIInput");
                            return;
                        }
                        // EventDelegate.Set clears the list before adding, so the new callback
                        // replaces the earlier ones. "UIInput" fires on submit, and
                        // "UIInputChange" fires on each edit.
                        EventDelegate.Set(evt == "UIInput" ? input.onSubmit : input.onChange, () => func(go));
                        break;
                    }
                default:
                    // An unknown name only logs. No handler is added.
                    Debug.LogError(name + ".AddButtonEvent: unknown event " + evt);
                    break;
            }
        }

        /// <summary>
        /// 登记回调, 触发时先播放音效.
        /// </summary>
        public void AddButtonSoundEvent(GameObject go, string evt, Action<GameObject> func, string sound)
        {
            AddButtonEvent(go, evt, obj =>
            {
                // The sound plays before func, so it is heard even when func hides or destroys the
                // panel.
                PlaySound(sound);
                func(obj);
            });
        }

        /// <summary>
        /// 把界面根节点上的输入转给界面组件的同名方法: "OnClick"(GameObject), "OnDrag"(Vector2), "OnPress"(bool).
        /// </summary>
        public void AddEvent(string method)
        {
            // This is the same listener AddButtonEvent uses for the root object, so the two
            // overwrite each other's handler for the root.
            UIEventListener listener = UIEventListener.Get(gameObject);
            switch (method)
            {
                case "OnClick":
                    // SendMessage reaches methods on every component of the root, whatever their
                    // visibility, so BEventListener subclasses that override the protected OnClick
                    // receive it. DontRequireReceiver keeps a missing method silent.
                    listener.onClick = obj => gameObject.SendMessage(method, obj, SendMessageOptions.DontRequireReceiver);
                    break;
                case "OnDrag":
                    // Only the drag delta is sent. The object that was dragged is not passed on.
                    listener.onDrag = (obj, delta) => gameObject.SendMessage(method, delta, SendMessageOptions.DontRequireReceiver);
                    break;
                case "OnPress":
                    listener.onPress = (obj, pressed) => gameObject.SendMessage(method, pressed, SendMessageOptions.DontRequireReceiver);
                    break;
                default:
                    Debug.LogError(name + ".AddEvent: unknown event " + method);
                    break;
            }
        }

        public void PlaySound(string sound)
        {
            LuaHelper.GetSoundManager().play_sound(sound);
        }

        /// <summary>
        /// 播放音效(与 PlaySound 相同).
        /// </summary>
        public void PlaySoundEX(string sound)
        {
            LuaHelper.GetSoundManager().play_sound(sound);
        }
    }
}
