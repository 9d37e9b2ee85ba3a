/*
 * Starts one-shot NGUI position, alpha and scale tweens on a GameObject and maps an integer style
 * to an easing method through Method. Each helper sets from, to and easing on the component
 * returned by UITweener.Begin, samples it at the start, and returns it so callers can adjust it
 * further.
 */
using UnityEngine;

namespace SHOOTER.Framework
{
    /// <summary>
    /// 缓动管理器. 用 NGUI 的 TweenPosition / TweenAlpha / TweenScale 播放一次.
    /// style: 0 线性, 1 缓入, 2 缓出, 3 缓入缓出, 4 弹出.
    /// </summary>
    public class TweenManager : MonoBehaviour
    {
        public TweenPosition Add_Tween_Postion(GameObject obj, float duration, Vector3 from, Vector3 to, int style = 0, float delay = 0)
        {
            TweenPosition tween = UITweener.Begin<TweenPosition>(obj, duration, delay);
            tween.from = from;
            tween.to = to;
            tween.method = Method(style);
            // Sampling at factor 0 applies the from value right away, so the object already shows
            // the start state during any delay instead of its previous look.
            tween.Sample(0, false);
            return tween;
        }

        public TweenAlpha Add_Tween_Alpha(GameObject obj, float duration, float from, float to, int style = 0, float delay = 0)
        {
            TweenAlpha tween = UITweener.Begin<TweenAlpha>(obj, duration, delay);
            tween.from = from;
            tween.to = to;
            tween.method = Method(style);
            tween.Sample(0, false);
            return tween;
        }

        public TweenScale Add_Tween_Scale(GameObject obj, float duration, Vector3 from, Vector3 to, int style = 0, float delay = 0)
        {
            TweenScale tween = UITweener.Begin<TweenScale>(obj, duration, delay);
            tween.from = from;
            tween.to = to;
            tween.method = Method(style);
            tween.Sample(0, false);
            return tween;
        }

        private static UITweener.Method Method(int style)
        {
            switch (style)
            {
                case 1: return UITweener.Method.EaseIn;
                case 2: return UITweener.Method.EaseOut;
                case 3: return UITweener.Method.EaseInOut;
                case 4: return UITweener.Method.BounceOut;
                // Any style outside 1 to 4, including negatives, falls back to linear.
                default: return UITweener.Method.Linear;
            }
        }
    }
}
