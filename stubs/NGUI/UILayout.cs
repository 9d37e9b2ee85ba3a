// Stand-in for NGUI's layout: UIGrid (places its children), UIScrollView (moves its panel's content; drag events), SpringPanel, UIDragScrollView, UICenterOnChild.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>Places its children on a grid of cells.</summary>
public class UIGrid : UIWidgetContainer
{
    public enum Arrangement { Horizontal, Vertical, CellSnap }
    public enum Sorting { None, Alphabetic, Horizontal, Vertical, Custom }

    public delegate void OnReposition();

    public Arrangement arrangement = Arrangement.Horizontal;
    public Sorting sorting = Sorting.None;
    public UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft;
    public int maxPerLine;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public bool animateSmoothly;
    public bool hideInactive = true;
    public bool keepWithinPanel;
    public OnReposition onReposition;
    public Comparison<Transform> onCustomSort;
    [NonSerialized] public bool repositionNow;

    /// <summary>The children that take a cell, in order.</summary>
    public List<Transform> GetChildList()
    {
        List<Transform> list = new List<Transform>();
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform t = transform.GetChild(i);
            if (!hideInactive || t.gameObject.activeSelf)
            {
                list.Add(t);
            }
        }
        switch (sorting)
        {
            case Sorting.Alphabetic:
                list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
                break;
            case Sorting.Horizontal:
                list.Sort((a, b) => a.localPosition.x.CompareTo(b.localPosition.x));
                break;
            case Sorting.Vertical:
                list.Sort((a, b) => b.localPosition.y.CompareTo(a.localPosition.y));
                break;
            case Sorting.Custom:
                if (onCustomSort != null)
                {
                    list.Sort(onCustomSort);
                }
                break;
        }
        return list;
    }

    public Transform GetChild(int index)
    {
        List<Transform> list = GetChildList();
        return index < list.Count ? list[index] : null;
    }

    /// <summary>Puts every child in its cell now: across, then down (or down, then across when vertical).</summary>
    [ContextMenu("Execute")]
    public void Reposition()
    {
        repositionNow = false;
        List<Transform> list = GetChildList();
        int x = 0, y = 0, maxX = 0, maxY = 0;
        foreach (Transform t in list)
        {
            float depth = t.localPosition.z;
            // CellSnap takes the vertical branch in this stub, whereas NGUI snaps each child to
            // its nearest cell.
            Vector3 pos = arrangement == Arrangement.Horizontal
                ? new Vector3(cellWidth * x, -cellHeight * y, depth)
                : new Vector3(cellWidth * y, -cellHeight * x, depth);
            // Children jump straight to their cells, and animateSmoothly and keepWithinPanel are
            // ignored; NGUI springs the children into place when animateSmoothly is set.
            t.localPosition = pos;
            maxX = Math.Max(maxX, x);
            maxY = Math.Max(maxY, y);
            if (++x >= maxPerLine && maxPerLine > 0)
            {
                x = 0;
                ++y;
            }
        }
        if (pivot != UIWidget.Pivot.TopLeft && list.Count > 0)
        {
            int i = (int)pivot;
            float fx = i % 3 == 0 ? 0f : i % 3 == 1 ? 0.5f : 1f;
            float fy = i / 3 == 0 ? 1f : i / 3 == 1 ? 0.5f : 0f;
            float w = arrangement == Arrangement.Horizontal ? maxX * cellWidth : maxY * cellWidth;
            float h = arrangement == Arrangement.Horizontal ? maxY * cellHeight : maxX * cellHeight;
            Vector3 shift = new Vector3(-fx * w, (1f - fy) * h, 0f);
            foreach (Transform t in list)
            {
                t.localPosition += shift;
            }
        }
        onReposition?.Invoke();
    }

    private void Start()
    {
        Reposition();
    }

    private void Update()
    {
        if (repositionNow)
        {
            Reposition();
        }
    }
}

/// <summary>Moves the content of its panel: the panel object moves one way and its clip offset the other.</summary>
public class UIScrollView : MonoBehaviour
{
    public enum Movement { Horizontal, Vertical, Unrestricted, Custom }
    public enum DragEffect { None, Momentum, MomentumAndSpring }
    public enum ShowCondition { Always, OnlyIfNeeded, WhenDragging }

    public delegate void OnDragNotification();

    public Movement movement = Movement.Horizontal;
    public DragEffect dragEffect = DragEffect.MomentumAndSpring;
    public bool restrictWithinPanel = true;
    public bool disableDragIfFits;
    public float momentumAmount = 35f;
    public Vector2 contentPivot;
    public OnDragNotification onDragStarted;
    public OnDragNotification onDragFinished;
    public OnDragNotification onMomentumMove;
    public OnDragNotification onStoppedMoving;
    private bool mDragging;

    public UIPanel panel => GetComponent<UIPanel>();
    public bool isDragging => mDragging;
    public bool canMoveHorizontally => movement != Movement.Vertical;
    public bool canMoveVertically => movement != Movement.Horizontal;

    /// <summary>The area of the widgets under the scroll view, in its space.</summary>
    public Bounds bounds
    {
        get
        {
            bool any = false;
            Bounds b = new Bounds(Vector3.zero, Vector3.zero);
            foreach (UIWidget w in GetComponentsInChildren<UIWidget>())
            {
                Vector3 offset = Vector3.zero;
                for (Transform t = w.transform; t != null && t != transform; t = t.parent)
                {
                    offset += t.localPosition;
                }
                foreach (Vector3 corner in w.localCorners)
                {
                    Bounds point = new Bounds(corner + offset, Vector3.zero);
                    if (!any)
                    {
                        b = point;
                        any = true;
                    }
                    else
                    {
                        b.Encapsulate(point);
                    }
                }
            }
            return b;
        }
    }

    /// <summary>Moves the content by relative (panel space).</summary>
    public void MoveRelative(Vector3 relative)
    {
        transform.localPosition += relative;
        UIPanel p = panel;
        if (p != null)
        {
            p.clipOffset = new Vector2(p.clipOffset.x - relative.x, p.clipOffset.y - relative.y);
        }
    }

    public void MoveAbsolute(Vector3 absolute)
    {
        MoveRelative(transform.InverseTransformPoint(absolute) - transform.InverseTransformPoint(Vector3.zero));
    }

    /// <summary>Brings the content back inside the clip region.</summary>
    public bool RestrictWithinBounds(bool instant)
    {
        // instant is ignored and the content always moves at once, whereas NGUI starts a
        // SpringPanel when instant is false.
        UIPanel p = panel;
        if (p == null)
        {
            return false;
        }
        Bounds b = bounds;
        Vector3 constraint = p.CalculateConstrainOffset(b.min, b.max);
        if (!canMoveHorizontally) constraint.x = 0f;
        if (!canMoveVertically) constraint.y = 0f;
        if (constraint.magnitude > 0.1f)
        {
            MoveRelative(constraint);
            return true;
        }
        return false;
    }

    /// <summary>Puts the content back at its start: the scroll amount goes to the top-left.</summary>
    public void ResetPosition()
    {
        // contentPivot is ignored and the amount is always 0,0, whereas NGUI resets to the drag
        // amount given by contentPivot.
        SetDragAmount(0f, 0f, false);
    }

    /// <summary>Scrolls to a fraction (0..1) of the content's overflow in each direction.</summary>
    public void SetDragAmount(float x, float y, bool updateScrollbars)
    {
        UIPanel p = panel;
        if (p == null)
        {
            return;
        }
        DisableSpring();
        Bounds b = bounds;
        Rect clip = p.finalClipRegion;
        float hx = clip.width * 0.5f, hy = clip.height * 0.5f;
        float left = Mathf.Min(b.min.x, clip.x - hx), right = Mathf.Max(b.max.x, clip.x + hx);
        float bottom = Mathf.Min(b.min.y, clip.y - hy), top = Mathf.Max(b.max.y, clip.y + hy);
        float cx = canMoveHorizontally ? left + hx + (right - left - clip.width) * x : clip.x;
        float cy = canMoveVertically ? top - hy - (top - bottom - clip.height) * y : clip.y;
        MoveRelative(new Vector3(clip.x - cx, clip.y - cy, 0f));
    }

    public void DisableSpring()
    {
        SpringPanel sp = GetComponent<SpringPanel>();
        if (sp != null)
        {
            sp.enabled = false;
        }
    }

    public void UpdatePosition()
    {
    }

    /// <summary>
    /// Empty in this stub; NGUI sets the attached scroll bars from the content bounds.
    /// </summary>
    public void UpdateScrollbars(bool recalculateBounds)
    {
    }

    /// <summary>The pointer went down (true) or up (false) on the content; letting go ends a drag.</summary>
    public void Press(bool pressed)
    {
        if (pressed)
        {
            mDragging = false;
            return;
        }
        if (mDragging)
        {
            mDragging = false;
            if (restrictWithinPanel && dragEffect != DragEffect.None)
            {
                RestrictWithinBounds(true);
            }
            onDragFinished?.Invoke();
            onStoppedMoving?.Invoke();
        }
    }

    /// <summary>The pointer dragged the content by delta (panel space).</summary>
    public void Drag(Vector2 delta)
    {
        if (!mDragging)
        {
            mDragging = true;
            onDragStarted?.Invoke();
        }
        MoveRelative(new Vector3(canMoveHorizontally ? delta.x : 0f, canMoveVertically ? delta.y : 0f, 0f));
    }
}

/// <summary>Springs a scroll view's panel to a target position.</summary>
public class SpringPanel : MonoBehaviour
{
    public delegate void OnFinished();

    public static SpringPanel current;

    public Vector3 target = Vector3.zero;
    public float strength = 10f;
    public OnFinished onFinished;

    /// <summary>Starts moving the panel object to pos.</summary>
    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPanel sp = go.GetComponent<SpringPanel>();
        if (sp == null)
        {
            sp = go.AddComponent<SpringPanel>();
        }
        sp.target = pos;
        sp.strength = strength;
        sp.onFinished = null;
        sp.enabled = true;
        return sp;
    }

    private void Update()
    {
        Vector3 before = transform.localPosition;
        float t = Mathf.Clamp(strength * Time.unscaledDeltaTime, 0f, 1f);
        Vector3 after = Vector3.Distance(before, target) < 0.5f ? target : before + (target - before) * t;
        Vector3 offset = after - before;
        transform.localPosition = after;
        UIPanel p = GetComponent<UIPanel>();
        if (p != null)
        {
            p.clipOffset = new Vector2(p.clipOffset.x - offset.x, p.clipOffset.y - offset.y);
        }
        if (after == target)
        {
            enabled = false;
            current = this;
            onFinished?.Invoke();
            current = null;
        }
    }
}

/// <summary>Passes drags on a widget to a scroll view.</summary>
public class UIDragScrollView : MonoBehaviour
{
    public UIScrollView scrollView;

    private void OnPress(bool pressed)
    {
        if (scrollView != null)
        {
            scrollView.Press(pressed);
        }
    }

    private void OnDrag(Vector2 delta)
    {
        if (scrollView != null)
        {
            scrollView.Drag(delta);
        }
    }
}

/// <summary>Centres a scroll view on one of its children.</summary>
public class UICenterOnChild : MonoBehaviour
{
    public delegate void OnCenterCallback(GameObject centeredObject);

    public float springStrength = 8f;
    public OnCenterCallback onCenter;
    private GameObject mCenteredObject;

    public GameObject centeredObject => mCenteredObject;

    public void CenterOn(Transform target)
    {
        UIScrollView sv = GetComponentInParent<UIScrollView>();
        if (sv == null || target == null)
        {
            return;
        }
        UIPanel p = sv.panel;
        Vector2 clipCenter = p != null ? new Vector2(p.finalClipRegion.x, p.finalClipRegion.y) : Vector2.zero;
        Vector3 offset = target.localPosition + transform.localPosition;
        Vector3 move = new Vector3(clipCenter.x - offset.x, clipCenter.y - offset.y, 0f);
        if (!sv.canMoveHorizontally) move.x = 0f;
        if (!sv.canMoveVertically) move.y = 0f;
        // The content moves at once and springStrength is unused, whereas NGUI springs the panel
        // to this spot with SpringPanel.
        sv.MoveRelative(move);
        mCenteredObject = target.gameObject;
        onCenter?.Invoke(mCenteredObject);
    }
}
