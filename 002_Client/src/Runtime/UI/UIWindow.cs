/*
 * Base class for UI windows. It wraps a GameObject, caches the window's descendants by name for
 * fast lookup, owns named list views, and raises enable, disable and close callbacks. Awake
 * prefills the name cache and GetChild fills it lazily on a miss. The list-view methods are
 * reached from outside through the UIExtension wrappers.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace ElsaFen
{
    public class UIWindow : IDisposable
    {
        /// <summary>
        /// Maps names to objects; when names repeat, the first one found is kept.
        /// </summary>
        private Dictionary<string, GameObject> cache = new Dictionary<string, GameObject>();
        private Dictionary<string, UIListView> viewLists = new Dictionary<string, UIListView>();
        private Action _evt_enable;
        private Action _evt_disable;
        private Action _evt_close;

        public string name { get; internal set; }
        public GameObject gameObject { get; internal set; }

        public UIWindow() { }
        public void OnListenerEnableCompletion(Action callback)
        {
            _evt_enable += callback;
        }
        public void OnListenerDisableCompletion(Action callback)
        {
            _evt_disable += callback;
        }
        public void OnListenerCloseCompletion(Action callback)
        {
            _evt_close += callback;
        }
        public virtual void Awake(params object[] paramsList)
        {
            // Passing true includes inactive descendants, and the root's own RectTransform is
            // included as well.
            RectTransform[] transforms = gameObject.GetComponentsInChildren<RectTransform>(true);
            for (int i = 0; i < transforms.Length; i++)
            {
                if (!cache.ContainsKey(transforms[i].name))
                {
                    cache.Add(transforms[i].name, transforms[i].gameObject);
                }
            }
        }

        public virtual void Dispose()
        {
            if (gameObject == null)
            {
                return;
            }
            // Close listeners run while the GameObject still exists, just before it is destroyed.
            _evt_close?.Invoke();
            GameObject.DestroyImmediate(gameObject);
        }
        public GameObject GetChild(string name)
        {
            GameObject go;
            if (cache.TryGetValue(name, out go))
            {
                return go;
            }
            // A miss stores whatever FindChild returns, null included, so later calls for that
            // name return the cached result without searching again.
            cache[name] = gameObject.FindChild(name);
            return cache[name];
        }
        public virtual void Enable()
        {
            // Listeners run before the object is activated; Disable likewise runs its listeners
            // before deactivating.
            _evt_enable?.Invoke();
            gameObject.SetActive(true);
        }

        public virtual void Disable()
        {
            _evt_disable?.Invoke();
            gameObject.SetActive(false);
        }

        internal UIListView GetOrAddListView(string name, string tempName)
        {
            UIListView listView = GetListView(name);
            if (listView != null)
            {
                return listView;
            }
            GameObject go = GetChild(name);
            GameObject temp = GetChild(tempName);
            if (go == null || temp == null)
            {
                // Both the list root and its template child must exist under this window.
                throw new ArgumentNullException();
            }
            viewLists.Add(name, listView = new UIListView(go, temp));
            return listView;
        }

        internal UIListView GetListView(string name)
        {
            UIListView listView;
            if (viewLists.TryGetValue(name, out listView))
            {
                return listView;
            }
            return null;
        }

        internal UIWindow RemoveListView(string name)
        {
            UIListView view = GetListView(name);
            if (view != null)
            {
                // Disposing the list view disposes its live rows before the entry is removed; an
                // unknown name is a no-op.
                view.Dispose();
                viewLists.Remove(name);
            }
            return this;
        }
    }
}
