/*
 * Keeps the registry of panels under one persistent UIRoot. ShowGUI loads a panel by name from the
 * asset bundle the first time it is shown, or reactivates the cached object. It then brings the
 * panel to the front and hands it its parameters through OnParam. HideGUI either hides a panel or
 * destroys it and removes it from guis. Every access goes through Root, which rebuilds the root
 * and empties guis when the old root is gone, so cached entries never outlive their parent. The
 * tween helpers start from a running TweenPosition's destination.
 */
using System.Collections.Generic;
using SHOOTER.Framework;
using UnityEngine;

namespace SHOOTER
{
    /// <summary>
    /// 界面根. 按名字显示/隐藏界面: 第一次显示时从 shooter 资源包里的预制体 名字.prefab 创建, 挂在 UIRoot 下.
    /// 界面的 UI 坐标以高 640 为基准, 宽随屏幕比例.
    /// </summary>
    public static class GUIRoot
    {
        /// <summary>
        /// 界面预制体的扩展名(资源包里按文件名查找).
        /// </summary>
        public const string PREFAB_EXT = ".prefab";

        /// <summary>
        /// 已创建的界面, 按名字.
        /// </summary>
        public static Dictionary<string, GameObject> guis = new Dictionary<string, GameObject>();

        /// <summary>
        /// UI 的宽和高(虚拟像素).
        /// </summary>
        public static int width = 960;
        /// <summary>
        /// width and height are replaced from the UIRoot's screenSize whenever Root creates the
        /// root.
        /// </summary>
        public static int height = 640;

        private static UIRoot root_;

        /// <summary>
        /// 所有界面的父节点(名为 "UIRoot", 切换场景时保留), 没有时创建.
        /// </summary>
        public static Transform Root
        {
            get
            {
                // Unity's null check is also true for a destroyed UIRoot, so a root that was lost
                // gets rebuilt here.
                if (root_ == null)
                {
                    GameObject go = new GameObject("UIRoot");
                    // Keeps the root and every panel under it alive across scene loads.
                    Object.DontDestroyOnLoad(go);
                    root_ = go.AddComponent<UIRoot>();
                    go.AddComponent<UIPanel>();
                    // Entries in guis belonged to the previous root, so they are dropped and each
                    // panel is created again the next time it is shown.
                    guis.Clear();
                    Vector2 size = root_.screenSize;
                    width = (int)size.x;
                    height = (int)size.y;
                }
                return root_.transform;
            }
        }

        /// <summary>
        /// 显示常驻界面.
        /// </summary>
        public static void Init()
        {
            // Each ShowGUI puts its panel last among the siblings, so with this order NoticePanel
            // ends up above the other two.
            ShowGUI<IconPanel>("IconPanel");
            ShowGUI<AvaIconPanel>("AvaIconPanel");
            ShowGUI<NoticePanel>("NoticePanel");
        }

        /// <summary>
        /// 显示界面: 没有时从资源包加载预制体(得到一个新实例; 没有 LuaUIBehaviour 时补上; 没有界面组件时添加, 其 Awake 随即运行),
        /// 有时重新激活; 放到最上层, 然后以 param 调用 OnParam(没有参数时为空数组).
        /// </summary>
        public static T ShowGUI<T>(string name, params object[] param) where T : BEventListener
        {
            // Reading Root first makes sure the root exists, and that any stale guis was cleared,
            // before the lookup below.
            Transform root = Root;
            GameObject go;
            // A cached entry whose object was destroyed compares equal to null and is loaded
            // again.
            if (!guis.TryGetValue(name, out go) || go == null)
            {
                go = ElsaFen.Client.Resource.LoadAsset<GameObject>(name + PREFAB_EXT);
                if (go == null)
                {
                    // The stale entry is removed and null is returned, so callers must handle a
                    // null panel.
                    Debug.LogError("GUIRoot: no prefab " + name + PREFAB_EXT);
                    guis.Remove(name);
                    return null;
                }
                if (go.GetComponent<LuaUIBehaviour>() == null)
                {
                    // Gives every panel the event component it needs for AddButtonEvent and
                    // AddEvent.
                    go.AddComponent<LuaUIBehaviour>();
                }
                // false keeps the prefab's local transform values instead of recalculating them to
                // hold the world position. Position and scale are then reset just below.
                go.transform.SetParent(root, false);
                go.name = name;
                go.transform.localPosition = Vector3.zero;
                go.transform.localScale = Vector3.one;
                guis[name] = go;
            }
            else
            {
                // A panel hidden with is_delete false comes back with the state it had.
                go.SetActive(true);
            }
            // Being the last sibling draws the panel in front of the others under the root.
            go.transform.SetAsLastSibling();
            T panel = go.GetComponent<T>();
            if (panel == null)
            {
                // AddComponent runs the new component's Awake at once on an active object, so
                // Awake comes before OnParam.
                panel = go.AddComponent<T>();
            }
            if (panel != null)
            {
                // An explicit null passed as param still reaches OnParam as an empty array.
                panel.OnParam(param ?? new object[0]);
            }
            return panel;
        }

        /// <summary>
        /// 隐藏界面. is_delete 为真时销毁(界面的 OnDestroy 随后运行)并从 guis 中去掉; 为假时只隐藏, 保留状态.
        /// </summary>
        public static void HideGUI(string name, bool is_delete = true)
        {
            GameObject go;
            if (!guis.TryGetValue(name, out go))
            {
                // Hiding a name that was never shown does nothing.
                return;
            }
            if (go == null)
            {
                // An entry whose object was already destroyed is only removed from guis.
                guis.Remove(name);
                return;
            }
            // Destroy only takes effect at the end of the frame, so deactivating first hides the
            // panel at once.
            go.SetActive(false);
            if (is_delete)
            {
                guis.Remove(name);
                Object.Destroy(go);
            }
        }

        public static bool HasGUI(string name)
        {
            GameObject go;
            // A destroyed object counts as absent even while its entry is still in guis.
            return guis.TryGetValue(name, out go) && go != null;
        }

        /// <summary>
        /// 节点相对 UIRoot 的位置(各级 localPosition 之和).
        /// </summary>
        public static Vector3 GetUIPos(Transform t)
        {
            Vector3 pos = Vector3.zero;
            // Only localPosition is summed. Parent scale and rotation are ignored. Example: a node
            // at (10,0) under a panel at (100,50) gives (110,50).
            while (t != null && t.name != "UIRoot")
            {
                pos += t.localPosition;
                t = t.parent;
            }
            return pos;
        }

        /// <summary>
        /// 打开效果: 0.2 秒内淡入, 并从偏移 50 处移到原位. type: 0 向上, 1 向右, 2 向下, 3 向左.
        /// </summary>
        public static void UIEffect(GameObject obj, int type)
        {
            Vector3 to = obj.transform.localPosition;
            TweenPosition moving = obj.GetComponent<TweenPosition>();
            if (moving != null && moving.enabled)
            {
                // When a position tween is already running, the effect ends at that tween's target
                // rather than the current midway position.
                to = moving.to;
            }
            // The start is 50 units back from the direction of travel. Example: type 0 starts at
            // to + (0,-50) and rises. Any type above 2 behaves like 3.
            Vector3 offset = type == 0 ? new Vector3(0, -50, 0) : type == 1 ? new Vector3(-50, 0, 0) : type == 2 ? new Vector3(0, 50, 0) : new Vector3(50, 0, 0);
            LuaHelper.GetTweenManager().Add_Tween_Alpha(obj, 0.2f, 0, 1);
            LuaHelper.GetTweenManager().Add_Tween_Postion(obj, 0.2f, to + offset, to);
        }

        /// <summary>
        /// 缩放打开/关闭效果(0.2 秒).
        /// open: 从小放大到原大小(type 1 从 0 开始, 否则从 0.8 开始并淡入), pos 不为零时从 pos 移到原位;
        /// 关闭: 缩小到 0, pos 不为零时移到 pos.
        /// </summary>
        public static void UIEffectScalePos(GameObject obj, bool open = true, int? type = null, Vector3 pos = default(Vector3))
        {
            TweenManager tween = LuaHelper.GetTweenManager();
            Vector3 place = obj.transform.localPosition;
            TweenPosition moving = obj.GetComponent<TweenPosition>();
            if (moving != null && moving.enabled)
            {
                place = moving.to;
            }
            // A zero pos means no movement, so the origin cannot be used as a start or end point.
            bool move = pos != Vector3.zero;
            if (open)
            {
                // A null type reads as 0, so it starts at 0.8 scale with a fade. Only type 1 grows
                // from 0, and it has no fade.
                float from = type.GetValueOrDefault() == 1 ? 0f : 0.8f;
                tween.Add_Tween_Scale(obj, 0.2f, new Vector3(from, from, from), Vector3.one, 2);
                if (type.GetValueOrDefault() != 1)
                {
                    tween.Add_Tween_Alpha(obj, 0.2f, 0, 1, 2);
                }
                if (move)
                {
                    tween.Add_Tween_Postion(obj, 0.2f, pos, place, 2);
                }
            }
            else
            {
                // Closing shrinks from the current scale rather than from one. A panel that was
                // still growing therefore shrinks from wherever it had reached.
                tween.Add_Tween_Scale(obj, 0.2f, obj.transform.localScale, Vector3.zero, 1);
                if (move)
                {
                    tween.Add_Tween_Postion(obj, 0.2f, place, pos, 1);
                }
            }
        }
    }
}
