// The host's screen and input: one command a line (screen, click PATH, type PATH TEXT, wait SECONDS, quit).
// PATH is a GameObject path under a UI root; its last parts are enough when they name one object ("btn_entry", "MsgBox(Clone)/ani/btn_entry").
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// Works only on active root objects that carry a component whose type name is in uiRoots.
    /// Controls are recognised by type name, or by reflection on public methods, so no UI library
    /// type is needed except Toggle.
    /// </summary>
    public static class Commands
    {
        /// <summary>
        /// Only type names are compared, not namespaces, so any class named Canvas, UIRoot or
        /// UIPanel marks a root.
        /// </summary>
        private static readonly string[] uiRoots = { "Canvas", "UIRoot", "UIPanel" };
        /// <summary>
        /// A component is marked [click] when its own type name or its direct base type's name is
        /// listed. Deeper ancestors are not checked.
        /// </summary>
        private static readonly string[] clickables = { "Button", "Toggle", "Dropdown", "UIEventListener", "UIButton", "UIToggle" };

        public static void Run(string line)
        {
            // Splits into at most two parts, so the argument keeps its spaces. For example, "type
            // a/b hello world" gives "type" and "a/b hello world".
            string[] parts = line.Trim().Split(' ', 2);
            switch (parts[0])
            {
                // A blank line is ignored instead of being reported as unknown.
                case "":
                    break;
                case "screen":
                    Console.Write(Screen());
                    break;
                // Without an argument, click and type fall through to the default case and are
                // reported as unknown.
                case "click" when parts.Length > 1:
                    Click(Find(parts[1]));
                    break;
                case "type" when parts.Length > 1:
                    // The path ends at the first space, so a path that contains spaces cannot be
                    // typed into. The text may be empty.
                    string[] args = parts[1].Split(' ', 2);
                    Type(Find(args[0]), args.Length > 1 ? args[1] : string.Empty);
                    break;
                // Parsing uses the invariant culture, so "0.5" works in any locale, and a bad
                // number falls through to default. Null is passed where the idle loop in Program
                // passes an early-stop check.
                case "wait" when parts.Length > 1 && float.TryParse(parts[1], CultureInfo.InvariantCulture, out float seconds):
                    EngineLoop.Run(null, seconds);
                    break;
                case "quit":
                    Application.Quit();
                    break;
                default:
                    Console.WriteLine($"unknown command: {line}");
                    break;
            }
        }

        private static bool IsUiRoot(GameObject root)
        {
            foreach (Component c in root.GetComponents<Component>())
            {
                if (Array.IndexOf(uiRoots, c.GetType().Name) >= 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>The active hierarchy under the UI roots, one object a line, with texts, values and [click].</summary>
        public static string Screen()
        {
            StringBuilder text = new StringBuilder("--- screen ---\n");
            foreach (GameObject root in EngineLoop.GetRootObjects())
            {
                if (root.activeInHierarchy && IsUiRoot(root))
                {
                    Describe(root.transform, 0, text);
                }
            }
            return text.Append("--------------\n").ToString();
        }

        private static void Describe(Transform t, int depth, StringBuilder text)
        {
            // Each depth level adds two spaces of indentation.
            text.Append(' ', depth * 2).Append(t.gameObject.name);
            foreach (Component c in t.gameObject.GetComponents<Component>())
            {
                string name = c.GetType().Name;
                // Shows the first of text, value or isOn that the component has. Strings are
                // quoted; other values are prefixed with the type name, so a component named
                // Slider with value 0.5 prints Slider=0.5.
                object value = Property(c, "text") ?? Property(c, "value") ?? Property(c, "isOn");
                if (value != null && !(c is Transform))
                {
                    text.Append(value is string ? $" \"{value}\"" : $" {name}={Convert.ToString(value, CultureInfo.InvariantCulture)}");
                }
                if (Array.IndexOf(clickables, name) >= 0 || Array.IndexOf(clickables, c.GetType().BaseType?.Name) >= 0)
                {
                    text.Append(" [click]");
                }
            }
            text.Append('\n');
            foreach (Transform child in t)
            {
                // activeSelf is enough here because inactive roots and inactive children are never
                // descended into.
                if (child.gameObject.activeSelf)
                {
                    Describe(child, depth + 1, text);
                }
            }
        }

        private static object Property(Component c, string name)
        {
            PropertyInfo p = c.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
            // Indexed properties are skipped, because GetValue with no index arguments would throw
            // on them.
            return p != null && p.GetIndexParameters().Length == 0 ? p.GetValue(c) : null;
        }

        public static GameObject Find(string path)
        {
            GameObject found = null;
            foreach (GameObject root in EngineLoop.GetRootObjects())
            {
                if (root.activeInHierarchy && IsUiRoot(root))
                {
                    // Without includeInactive, inactive objects are left out. The root itself is
                    // included.
                    foreach (Transform t in root.GetComponentsInChildren<Transform>())
                    {
                        string full = PathOf(t);
                        // A suffix must start at a '/' boundary, so "entry" does not match
                        // "btn_entry". When several objects match, the last one visited wins.
                        if (full == path || full.EndsWith("/" + path))
                        {
                            found = t.gameObject;
                        }
                    }
                }
            }
            // On a miss, a message is printed and null is returned; Click and Type return at once
            // on null.
            if (found == null)
            {
                Console.WriteLine($"not found: {path}");
            }
            return found;
        }

        private static string PathOf(Transform t)
        {
            // Builds the path from the scene root, for example Canvas/Panel/btn.
            return t.parent == null ? t.gameObject.name : PathOf(t.parent) + "/" + t.gameObject.name;
        }

        /// <summary>A click: Button, Toggle, or any component with a public Press()/Click() (NGUI listeners, LuaUIBehaviour handlers).</summary>
        public static void Click(GameObject go)
        {
            if (go == null)
            {
                return;
            }
            foreach (Component c in go.GetComponents<Component>())
            {
                // Component order decides the action. A Toggle is flipped, and otherwise the first
                // component with a public parameterless Press or Click is invoked.
                if (c is UnityEngine.UI.Toggle toggle)
                {
                    toggle.isOn = !toggle.isOn;
                    return;
                }
                // Press is preferred over Click on the same component.
                MethodInfo press = c.GetType().GetMethod("Press", System.Type.EmptyTypes) ?? c.GetType().GetMethod("Click", System.Type.EmptyTypes);
                if (press != null)
                {
                    press.Invoke(c, null);
                    return;
                }
            }
            Console.WriteLine($"nothing to click on {go.name}");
        }

        /// <summary>Sets an input's text and fires its change and end-edit events.</summary>
        public static void Type(GameObject go, string value)
        {
            if (go == null)
            {
                return;
            }
            foreach (Component c in go.GetComponents<Component>())
            {
                // The first component with a public Type(string) method gets the text. Which
                // events fire depends on that method.
                MethodInfo type = c.GetType().GetMethod("Type", new[] { typeof(string) });
                if (type != null)
                {
                    type.Invoke(c, new object[] { value });
                    return;
                }
            }
            Console.WriteLine($"nothing to type into on {go.name}");
        }
    }
}
