// Stand-in for the DOTween plug-in (DG.Tweening): tweens that run on the player loop over their duration, with ease and OnComplete.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        /// <summary>
        /// Only these eases exist in this stub, while DOTween also has Quart, Quint, Expo, Circ,
        /// Elastic, Bounce and Flash eases.
        /// </summary>
        Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic,
        InBack = 26, OutBack = 27, InOutBack = 28, INTERNAL_Zero = 37
    }

    public abstract class Tween
    {
        public TweenCallback onComplete;
        public TweenCallback onUpdate;
        internal float duration;
        internal float elapsed;
        internal float delay;
        internal Ease ease = Ease.OutQuad;
        internal object target;
        public bool active { get; internal set; } = true;

        internal abstract void Apply(float t);

        internal void Tick(float dt)
        {
            if (delay > 0)
            {
                delay -= dt;
                return;
            }
            elapsed += dt;
            float t = duration <= 0 ? 1f : Math.Min(elapsed / duration, 1f);
            if (target is UnityEngine.Object o && !o)
            {
                Kill();
                return;
            }
            Apply(Evaluate(ease, t));
            onUpdate?.Invoke();
            if (t >= 1f)
            {
                active = false;
                onComplete?.Invoke();
            }
        }

        public void Kill(bool complete = false)
        {
            if (complete && active)
            {
                Apply(1f);
                active = false;
                onComplete?.Invoke();
            }
            active = false;
        }

        public void Complete()
        {
            Kill(true);
        }

        public bool IsActive()
        {
            return active;
        }

        internal static float Evaluate(Ease ease, float t)
        {
            const float s = 1.70158f;
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.INTERNAL_Zero: return 1f;
                case Ease.InSine: return 1f - (float)Math.Cos(t * Math.PI / 2);
                case Ease.OutSine: return (float)Math.Sin(t * Math.PI / 2);
                case Ease.InOutSine: return -((float)Math.Cos(Math.PI * t) - 1f) / 2f;
                case Ease.InQuad: return t * t;
                case Ease.InOutQuad: return t < 0.5f ? 2 * t * t : 1 - (float)Math.Pow(-2 * t + 2, 2) / 2;
                case Ease.InCubic: return t * t * t;
                case Ease.OutCubic: return 1 - (float)Math.Pow(1 - t, 3);
                case Ease.InOutCubic: return t < 0.5f ? 4 * t * t * t : 1 - (float)Math.Pow(-2 * t + 2, 3) / 2;
                case Ease.InBack: return t * t * ((s + 1) * t - s);
                case Ease.OutBack: t -= 1; return t * t * ((s + 1) * t + s) + 1;
                case Ease.InOutBack:
                    const float s2 = s * 1.525f;
                    return t < 0.5f ? (float)(Math.Pow(2 * t, 2) * ((s2 + 1) * 2 * t - s2)) / 2 : (float)(Math.Pow(2 * t - 2, 2) * ((s2 + 1) * (t * 2 - 2) + s2) + 2) / 2;
                default: return 1 - (1 - t) * (1 - t);
            }
        }
    }

    public class Tweener : Tween
    {
        private readonly Action<float> setter;

        internal Tweener(object target, float duration, Action<float> setter)
        {
            this.target = target;
            this.duration = duration;
            this.setter = setter;
        }

        internal override void Apply(float t)
        {
            setter(t);
        }
    }

    public static class DOTween
    {
        private static readonly List<Tween> tweens = new List<Tween>();
        private static Runner runner;

        internal static T Add<T>(T tween) where T : Tween
        {
            if (!runner)
            {
                GameObject go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                runner = go.AddComponent<Runner>();
            }
            tweens.Add(tween);
            return tween;
        }

        public static int Kill(object targetOrId, bool complete = false)
        {
            int count = 0;
            foreach (Tween t in tweens.ToArray())
            {
                if (t.target == targetOrId && t.active)
                {
                    t.Kill(complete);
                    count++;
                }
            }
            return count;
        }

        public static int KillAll(bool complete = false)
        {
            int count = 0;
            foreach (Tween t in tweens.ToArray())
            {
                if (t.active)
                {
                    t.Kill(complete);
                    count++;
                }
            }
            return count;
        }

        private sealed class Runner : MonoBehaviour
        {
            private void Update()
            {
                foreach (Tween t in tweens.ToArray())
                {
                    if (t.active)
                    {
                        t.Tick(Time.deltaTime);
                    }
                    if (!t.active)
                    {
                        tweens.Remove(t);
                    }
                }
            }
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onUpdate = action;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        private static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            // The start value is read when the tween is created, here and in DOMove and
            // DOLocalMove, so with SetDelay it is the value from before the delay; DOTween reads
            // it when the tween starts, after its delay.
            Vector3 start = target.localScale;
            return DOTween.Add(new Tweener(target, duration, t => target.localScale = Lerp(start, endValue, t)));
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = target.position;
            return DOTween.Add(new Tweener(target, duration, t => target.position = Lerp(start, endValue, t)));
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = target.localPosition;
            return DOTween.Add(new Tweener(target, duration, t => target.localPosition = Lerp(start, endValue, t)));
        }

        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.Kill(target, complete);
        }
    }
}
