/*
 * Wraps one list-row GameObject together with the data object it shows. The caller creates the
 * wrapper for a row, hands it data through Init, and then configures child objects by name through
 * chained calls that each return the same wrapper. Every setter finds its target with GetChild and
 * does nothing when no child of that name exists.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace ElsaFen.UI
{
    /// <summary>
    /// 列表视图元素
    /// </summary>
    public class UIListViewItem : IDisposable
    {
        /// <summary>
        /// 元素
        /// </summary>
        public GameObject item { get; }
        /// <summary>
        /// 数据
        /// </summary>
        public object data { get; private set; }
        /// <summary>
        /// 默认构造
        /// </summary>
        /// <param name="item"></param>
        public UIListViewItem(GameObject item)
        {
            // The row object stays fixed for the wrapper's life; Dispose destroys it.
            this.item = item;
        }

        /// <summary>
        /// 初始给数据
        /// </summary>
        /// <param name="data"></param>
        internal void Init(object data)
        {
            // Init can be called again to reuse the row for another data object. Click handlers
            // read this property when clicked, so they see the latest data.
            this.data = data;
        }

        /// <summary>
        /// 释放
        /// </summary>
        public void Dispose()
        {
            // DestroyImmediate removes the row object at once rather than at the end of the frame.
            GameObject.DestroyImmediate(this.item);
        }

        /// <summary>
        /// 激活对象
        /// </summary>
        /// <param name="name"></param>
        /// <param name="active"></param>
        /// <returns></returns>
        public UIListViewItem Active(string name, bool active)
        {
            var go = GetChild(name);
            if (go != null)
            {
                go.SetActive(active);
            }

            return this;
        }

        /// <summary>
        /// 激活自身
        /// </summary>
        /// <returns></returns>
        public UIListViewItem Enable()
        {
            item?.SetActive(true);
            return this;
        }

        /// <summary>
        /// 禁用自身
        /// </summary>
        /// <returns></returns>
        public UIListViewItem Disable()
        {
            item?.SetActive(false);
            return this;
        }

        /// <summary>
        /// 获取下层元素
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public GameObject GetChild(string name)
        {
            // The name is compared with the row itself first, so passing the row's own name
            // targets the row. Otherwise Transform.Find searches relative to the row, accepting a
            // direct child name or a slash-separated path such as "Panel/Icon", and the result is
            // null when nothing matches.
            return item.name == name
                 ? item
                 : item.transform.Find(name)?.gameObject;
        }

        /// <summary>
        /// 注册事件
        /// </summary>
        /// <param name="name"></param>
        /// <param name="action"></param>
        /// <param name="soundPath"></param>
        /// <returns></returns>
        public UIListViewItem OnClick(string name, Action<object> action, string soundPath = "")
        {
            // Does nothing when the child is missing or has no Button component.
            var go = GetChild(name);
            if (go == null)
            {
                return this;
            }

            var evt = go.GetComponent<Button>();
            if (evt == null)
            {
                return this;
            }

            // Existing listeners are removed first, so binding the same row again replaces the
            // handler instead of adding another one per rebind.
            evt.onClick.RemoveAllListeners();
            evt.onClick.AddListener(() =>
            {
                // The sound plays before the action, and only when a non-empty path was given;
                // with the default empty string the click is silent.
                if (!string.IsNullOrEmpty(soundPath))
                {
                    Client.Music.PlayOneShortEffectSound(soundPath);
                }
                // data is read at click time, not when the handler is bound.
                action(data);
            });
            return this;
        }

        /// <summary>
        /// 设置图片
        /// </summary>
        /// <param name="name"></param>
        /// <param name="sprite"></param>
        /// <returns></returns>
        public UIListViewItem SetSprite(string name, string sprite)
        {
            GameObject go = GetChild(name);
            if (go == null)
            {
                return this;
            }
            // The image work itself is done by the GameObject extension of the same name.
            go.SetSprite(sprite);
            return this;
        }

        /// <summary>
        /// 设置2D纹理
        /// </summary>
        /// <param name="name"></param>
        /// <param name="texture"></param>
        /// <returns></returns>
        public UIListViewItem SetTexture2D(string name, string texture)
        {
            GameObject go = GetChild(name);
            if (go == null)
            {
                return this;
            }
            go.SetTexture2D(texture);
            return this;
        }

        /// <summary>
        /// 异步设置图片
        /// </summary>
        /// <param name="name"></param>
        /// <param name="sprite"></param>
        /// <returns></returns>
        public UIListViewItem SetSpriteAsync(string name, string sprite)
        {
            GameObject go = GetChild(name);
            if (go == null)
            {
                return this;
            }
            // Forwards to the asynchronous extension variant instead of the immediate one.
            go.SetSpriteAsync(sprite);
            return this;
        }

        /// <summary>
        /// 异步设置2D纹理
        /// </summary>
        /// <param name="name"></param>
        /// <param name="texture"></param>
        /// <returns></returns>
        public UIListViewItem SetTexture2DAsync(string name, string texture)
        {
            GameObject go = GetChild(name);
            if (go == null)
            {
                return this;
            }
            go.SetTexture2DAsync(texture);
            return this;
        }

        /// <summary>
        /// 设置文本
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public UIListViewItem SetText(string name, object value)
        {
            GameObject go = GetChild(name);
            if (go == null)
            {
                return this;
            }
            go.SetText(value);
            return this;
        }
    }
}
