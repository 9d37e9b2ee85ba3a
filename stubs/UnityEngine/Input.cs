// Stand-in for Unity's UnityEngine.Input and KeyCode: the host has no pointer or keyboard device; keys and mouse buttons are pressed and
// released with SetKey and the pointer moved through mousePosition (by the tests). A press, release or move shows in the frame after it.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127, UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        LeftShift = 304, RightShift = 303, LeftControl = 306, RightControl = 305, LeftAlt = 308, RightAlt = 307,
        Mouse0 = 323, Mouse1, Mouse2
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        private static readonly Dictionary<KeyCode, int> changedFrame = new Dictionary<KeyCode, int>();
        private static Vector3 position;
        private static Vector3 moved;
        private static int movedFrame = -1;

        public static Vector3 mousePosition
        {
            get => position;
            set
            {
                moved = (movedFrame == Time.frameCount + 1 ? moved : Vector3.zero) + value - position;
                movedFrame = Time.frameCount + 1;
                position = value;
            }
        }

        /// <summary>
        /// Always 0 in this stub; Unity gives the number of current touches.
        /// </summary>
        public static int touchCount => 0;

        /// <summary>Presses or releases a key, or a mouse button (KeyCode.Mouse0 + button).</summary>
        public static void SetKey(KeyCode key, bool pressed)
        {
            if (pressed ? held.Add(key) : held.Remove(key))
            {
                changedFrame[key] = Time.frameCount + 1;
            }
        }

        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);
        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static bool GetKeyDown(KeyCode key) => held.Contains(key) && ChangedThisFrame(key);
        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyUp(KeyCode key) => !held.Contains(key) && ChangedThisFrame(key);

        /// <summary>The default axes: WASD or the arrows give -1..1; "Mouse X/Y" the pointer's move in this frame.</summary>
        public static float GetAxis(string axisName)
        {
            // Horizontal and Vertical jump straight to -1, 0 or 1 here, where Unity's default axes
            // ease toward them over frames; an unlisted axis name gives 0 here, where Unity
            // throws.
            switch (axisName)
            {
                case "Horizontal": return Axis(KeyCode.D, KeyCode.RightArrow) - Axis(KeyCode.A, KeyCode.LeftArrow);
                case "Vertical": return Axis(KeyCode.W, KeyCode.UpArrow) - Axis(KeyCode.S, KeyCode.DownArrow);
                case "Mouse X": return movedFrame == Time.frameCount ? moved.x : 0f;
                case "Mouse Y": return movedFrame == Time.frameCount ? moved.y : 0f;
                default: return 0f;
            }
        }

        private static float Axis(KeyCode key, KeyCode other) => GetKey(key) || GetKey(other) ? 1f : 0f;

        private static bool ChangedThisFrame(KeyCode key) => changedFrame.TryGetValue(key, out int frame) && frame == Time.frameCount;
    }

    public static class Cursor
    {
        /// <summary>
        /// Only stored here; Unity hides the system pointer when this is false.
        /// </summary>
        public static bool visible { get; set; } = true;
    }

    public struct LayerMask
    {
        private static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };

        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int intVal) => new LayerMask { value = intVal };

        public static int NameToLayer(string layerName)
        {
            return System.Array.IndexOf(names, layerName);
        }

        public static string LayerToName(int layer)
        {
            return layer >= 0 && layer < names.Length ? names[layer] : string.Empty;
        }

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string n in layerNames)
            {
                int layer = NameToLayer(n);
                if (layer >= 0)
                {
                    mask |= 1 << layer;
                }
            }
            return mask;
        }
    }
}
