// Stand-in for Unity's prefab assets: reads the text format of DESIGN.md (one GameObject a line, two spaces of indent a level, `name: Component, Component`, a leading `!` for inactive).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class PrefabParser
    {
        private static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        internal static GameObject Parse(string assetName, string text)
        {
            List<GameObject> stack = new List<GameObject>();
            GameObject root = null;
            bool wasBuilding = EngineLoop.buildingAsset;
            EngineLoop.buildingAsset = true;
            try
            {
                foreach (string raw in text.Replace("\r", "").Split('\n'))
                {
                    if (raw.Trim().Length == 0 || raw.TrimStart().StartsWith("#"))
                    {
                        continue;
                    }
                    int indent = (raw.Length - raw.TrimStart(' ').Length) / 2;
                    string line = raw.Trim();
                    bool inactive = line.StartsWith("!");
                    if (inactive)
                    {
                        line = line.Substring(1);
                    }
                    int colon = line.IndexOf(':');
                    string name = (colon < 0 ? line : line.Substring(0, colon)).Trim();
                    GameObject go = new GameObject(name, true);
                    go.active = !inactive;
                    if (colon >= 0)
                    {
                        foreach (string comp in line.Substring(colon + 1).Split(','))
                        {
                            if (comp.Trim().Length > 0)
                            {
                                go.AddComponent(ResolveType(comp.Trim()));
                            }
                        }
                    }
                    if (indent == 0 || root == null)
                    {
                        root = go;
                        stack.Clear();
                    }
                    else
                    {
                        GameObject parent = stack[Math.Min(indent, stack.Count) - 1];
                        go.transform._parent = parent.transform;
                        parent.transform.children.Add(go.transform);
                    }
                    if (stack.Count > indent)
                    {
                        stack.RemoveRange(indent, stack.Count - indent);
                    }
                    stack.Add(go);
                }
            }
            finally
            {
                EngineLoop.buildingAsset = wasBuilding;
            }
            if (root != null)
            {
                root.name = assetName;
            }
            return root;
        }

        internal static Type ResolveType(string name)
        {
            lock (types)
            {
                if (types.TryGetValue(name, out Type cached))
                {
                    return cached;
                }
                Type found = null;
                // an assembly loaded from bytes (the hotfix dll, when a test run also references it) after the one loaded from its file
                foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies().OrderBy(a => a.IsDynamic || a.Location.Length == 0))
                {
                    Type[] all;
                    try
                    {
                        all = asm.GetTypes();
                    }
                    catch (ReflectionTypeLoadException ex)
                    {
                        all = Array.FindAll(ex.Types, t => t != null);
                    }
                    foreach (Type t in all)
                    {
                        if ((t.FullName == name || t.Name == name) && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract)
                        {
                            if (found == null || t.FullName == name)
                            {
                                found = t;
                            }
                        }
                    }
                }
                if (found == null)
                {
                    throw new InvalidOperationException($"Prefab component type not found: {name}");
                }
                types[name] = found;
                return found;
            }
        }
    }
}
