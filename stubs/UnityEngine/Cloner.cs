// Stand-in for Unity's instantiation: a deep copy of a GameObject tree and its components; references inside the tree are pointed at the copies.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        internal static GameObject Clone(GameObject source, Transform parent, string name)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<(Component from, Component to)> pairs = new List<(Component, Component)>();
            bool wasBuilding = EngineLoop.buildingAsset;
            EngineLoop.buildingAsset = true;
            GameObject copy;
            try
            {
                copy = CopyTree(source, map, pairs);
            }
            finally
            {
                EngineLoop.buildingAsset = wasBuilding;
            }
            copy.name = name;
            foreach (var (from, to) in pairs)
            {
                CopyFields(from, to, map);
            }
            copy.transform.SetParent(parent, false);
            if (parent == null || !parent.gameObject.isAsset)
            {
                EngineLoop.SetAsset(copy, false);
                if (parent == null)
                {
                    EngineLoop.AddRoot(copy);
                }
                foreach (Component c in copy.GetComponentsInChildren<Component>(true))
                {
                    EngineLoop.ComponentAdded(c);
                }
            }
            return copy;
        }

        private static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            GameObject copy = new GameObject(source.name, true);
            copy.active = source.active;
            copy.tag = source.tag;
            copy.layer = source.layer;
            map[source] = copy;
            if (source.transform is RectTransform)
            {
                copy.AddComponent(typeof(RectTransform));
            }
            map[source.transform] = copy.transform;
            pairs.Add((source.transform, copy.transform));
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed)
                {
                    continue;
                }
                Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.Attach(copy);
                copy.components.Add(cc);
                map[c] = cc;
                pairs.Add((c, cc));
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CopyTree(child.gameObject, map, pairs);
                childCopy.transform._parent = copy.transform;
                copy.transform.children.Add(childCopy.transform);
            }
            return copy;
        }

        private static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
            {
                if (t == typeof(Transform))
                {
                    Transform a = (Transform)from, b = (Transform)to;
                    b.localPosition = a.localPosition;
                    b.localRotation = a.localRotation;
                    b.localScale = a.localScale;
                    continue;
                }
                if (t == typeof(MonoBehaviour))
                {
                    continue;
                }
                // Every instance field is taken, private and unserialized ones too. Fields holding
                // plain class instances, lists, or arrays whose elements are not Object are never
                // assigned, so the copy keeps what its constructor set. Unity's Instantiate copies
                // only serialized fields, and it deep-copies serializable classes, lists and
                // arrays.
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly && !f.FieldType.IsValueType)
                    {
                        continue;
                    }
                    object value = f.GetValue(from);
                    if (value is Object o)
                    {
                        f.SetValue(to, map.TryGetValue(o, out Object mapped) ? mapped : o);
                    }
                    else if (f.FieldType.IsValueType || f.FieldType == typeof(string) || f.FieldType.IsEnum)
                    {
                        f.SetValue(to, value);
                    }
                    else if (value is Array arr && typeof(Object).IsAssignableFrom(f.FieldType.GetElementType()))
                    {
                        Array copy = (Array)arr.Clone();
                        for (int i = 0; i < copy.Length; i++)
                        {
                            if (copy.GetValue(i) is Object e && map.TryGetValue(e, out Object m))
                            {
                                copy.SetValue(m, i);
                            }
                        }
                        f.SetValue(to, copy);
                    }
                }
            }
        }
    }
}
