/*
 * Keeps a keyed, ordered set of list rows cloned from a template object, and recycles removed rows
 * instead of destroying them. Each live row sits in items under its key, sortList holds the keys
 * in the order they were added, and cache holds disabled rows waiting for reuse. AddItem first
 * looks for a live row with the key, then takes a pooled row, and only then instantiates the
 * template. Remove and Clear hand rows back to the pool.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using ElsaFen.UI;

namespace ElsaFen
{
    public class UIListView : IDisposable
    {
        private GameObject listRoot = null;
        private GameObject template = null;
        private Dictionary<string, UIListViewItem> items;
        private Queue<UIListViewItem> cache;
        /// <summary>
        /// Keys in insertion order. First, Last and IndexOf read this list rather than the
        /// dictionary, whose enumeration order is unspecified.
        /// </summary>
        private List<string> sortList = new List<string>();

        public UIListView(GameObject gameObject, GameObject itemObject)
        {
            this.listRoot = gameObject;
            this.template = itemObject;
            items = new Dictionary<string, UIListViewItem>();
            cache = new Queue<UIListViewItem>();
            // The template itself is hidden so it never shows as a row; clones are made visible
            // through Enable.
            this.template.SetActive(false);
        }
        public UIListViewItem First()
        {
            if (sortList.Count == 0)
            {
                return null;
            }
            // The empty case returns null, so callers never hit the exception First() raises on an
            // empty sequence.
            return items[sortList.First()];
        }
        public UIListViewItem Last()
        {
            if (sortList.Count == 0)
            {
                return null;
            }
            return items[sortList.Last()];
        }

        public int IndexOf(string key)
        {
            // Returns -1 when the key isn't present.
            return sortList.IndexOf(key);
        }

        public void Dispose()
        {
            foreach (var item in items.Values)
            {
                item.Dispose();
            }
            items.Clear();
        }

        public UIListView Clear()
        {
            foreach (var item in items.Values)
            {
                item.Disable();
                // Rows are disabled and queued for reuse rather than destroyed, so later AddItem
                // calls take them back in first-in, first-out order.
                cache.Enqueue(item);
            }
            sortList.Clear();
            items.Clear();
            return this;
        }

        public UIListViewItem AddItem(string key, object data)
        {
            UIListViewItem item = GetViewItem(key);
            // An existing key returns its row as it is, and the new data is not passed to Init.
            if (item != null)
            {
                return item;
            }
            if (cache.TryDequeue(out item))
            {
                items.Add(key, item);
                sortList.Add(key);
                item.Init(data);
                item.Enable();
                return item;
            }
            GameObject itemObject = GameObject.Instantiate(template);
            // Instantiate adds a "(Clone)" suffix to the name; copying the template name keeps
            // lookups by name consistent.
            itemObject.name = this.template.name;
            itemObject.AsChildOf(this.template.transform.parent.gameObject);
            RectTransform itemTransform = itemObject.GetComponent<RectTransform>();
            // Resets local position, rotation and scale after reparenting, so each clone starts
            // from identity values.
            itemTransform.localPosition = Vector3.zero;
            itemTransform.localRotation = Quaternion.identity;
            itemTransform.localScale = Vector3.one;
            items.Add(key, item = new UIListViewItem(itemObject));
            sortList.Add(key);
            item.Init(data);
            item.Enable();
            return item;
        }

        public UIListView Sort(Comparison<UIListViewItem> comparison)
        {
            return this;
        }

        public UIListView Refresh()
        {
            return this;
        }

        public UIListView Remove(string key)
        {
            UIListViewItem item = GetViewItem(key);
            if (item != null)
            {
                item.Disable();
                items.Remove(key);
                cache.Enqueue(item);
                sortList.Remove(key);
            }
            return this;
        }

        public UIListViewItem GetViewItem(string key)
        {
            UIListViewItem item;
            if (items.TryGetValue(key, out item))
            {
                return item;
            }
            return null;
        }

        public List<UIListViewItem> GetListViews()
        {
            // Builds a new list, so later adds or removes don't change it; its order follows the
            // dictionary, not sortList.
            return items.Values.ToList();
        }
    }
}
