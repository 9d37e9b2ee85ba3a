/*
 * Reads and moves NGUI scroll views. IsScrollviewEnd compares the content bounds with the panel's
 * clip region to tell whether the far end of the content is in view. AdjustScrollview shifts the
 * content so that a chosen content coordinate lands at the start of the view. Both methods look
 * only at the object they are given, so that object must carry the UIScrollView, and for the end
 * check the UIPanel too.
 */
using UnityEngine;

namespace SHOOTER
{
    /// <summary>
    /// 滚动视图工具(NGUI UIScrollView).
    /// </summary>
    public static class NavUtil
    {
        /// <summary>
        /// 滚动视图是否已拖到末尾(竖直: 内容底部已进入视区; 水平: 内容右端已进入视区).
        /// </summary>
        public static bool IsScrollviewEnd(GameObject obj)
        {
            UIScrollView view = obj.GetComponent<UIScrollView>();
            UIPanel panel = obj.GetComponent<UIPanel>();
            // Without either component the view counts as not at its end.
            if (view == null || panel == null)
            {
                return false;
            }
            Bounds bounds = view.bounds;
            Rect clip = panel.finalClipRegion;
            if (view.movement == UIScrollView.Movement.Horizontal)
            {
                // clip.x is treated as the centre, so clip.x + width/2 is the right edge. The
                // extra 1 lets rounding count as reached. Example: centre 0 and width 400 put the
                // edge at 200, so max.x 200.5 still returns true.
                return bounds.max.x <= clip.x + clip.width / 2 + 1;
            }
            // The vertical test uses the bottom edge, clip.y - height/2, with the same one-unit
            // slack. Example: centre 0 and height 400 accept a content bottom down to -201.
            return bounds.min.y >= clip.y - clip.height / 2 - 1;
        }

        /// <summary>
        /// 滚动视图移到使内容坐标 pos 位于视区起点(视区沿滚动方向为 min 到 max);
        /// mode 为 1 时再收回到内容范围内(不越过末尾).
        /// </summary>
        public static void AdjustScrollview(GameObject obj, int min, int max, float pos, int mode)
        {
            UIScrollView view = obj.GetComponent<UIScrollView>();
            if (view == null)
            {
                return;
            }
            // Stops any spring motion that is still running, so it cannot pull the content away
            // from the position set below.
            view.DisableSpring();
            UIPanel panel = view.panel;
            bool horizontal = view.movement == UIScrollView.Movement.Horizontal;
            float cur = panel == null ? 0 : horizontal ? panel.clipOffset.x : panel.clipOffset.y;
            // Example: min 0, current clip offset 100 and pos 300 give a delta of -200 along the
            // scroll axis. When panel is null, cur is 0.
            float delta = min + cur - pos;
            view.MoveRelative(horizontal ? new Vector3(delta, 0, 0) : new Vector3(0, delta, 0));
            if (mode == 1)
            {
                // Runs after the move, so a target past the end of the content is pulled back
                // inside the bounds instead of staying there.
                view.RestrictWithinBounds(true);
            }
        }
    }
}
