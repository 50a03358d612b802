// Stands in for DOTween (DG.Tweening): the tweens src/ starts, eased over frames, with sequences and OnComplete.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        OutQuad,
        OutBack,
        InOutBack,
        OutElastic,
        InElastic
    }

    public abstract class Tween
    {
        internal float duration;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete;
        internal float elapsed;
        internal bool done;

        internal Tween()
        {
            TweenRunner.Add(this);
        }

        // Moves the tween to a time from its start; sets done when it is over.
        internal abstract void Goto(float position);

        protected void Complete()
        {
            done = true;
            if (onComplete != null)
                onComplete();
        }
    }

    public class Tweener : Tween
    {
        readonly UnityEngine.Object target;
        readonly Action begin;
        readonly Action<float> apply;
        readonly Action end;
        bool started;

        internal Tweener(UnityEngine.Object target, float duration, Action begin, Action<float> apply, Action end)
        {
            this.target = target;
            this.duration = duration;
            this.begin = begin;
            this.apply = apply;
            this.end = end;
        }

        internal override void Goto(float position)
        {
            if (target == null)
            {
                done = true;
                return;
            }
            if (!started)
            {
                started = true;
                begin();
            }
            if (position < duration)
            {
                apply(Evaluate(ease, position / duration));
                return;
            }
            end();
            Complete();
        }

        static float Evaluate(Ease ease, float t)
        {
            const float back = 1.70158f;
            const float inOutBack = back * 1.525f;
            const float period = 0.3f;
            switch (ease)
            {
                case Ease.OutBack:
                    t -= 1f;
                    return t * t * ((back + 1f) * t + back) + 1f;
                case Ease.InOutBack:
                    t *= 2f;
                    if (t < 1f)
                        return 0.5f * t * t * ((inOutBack + 1f) * t - inOutBack);
                    t -= 2f;
                    return 0.5f * (t * t * ((inOutBack + 1f) * t + inOutBack) + 2f);
                case Ease.OutElastic:
                    return MathF.Pow(2f, -10f * t) * MathF.Sin((t - period / 4f) * 2f * MathF.PI / period) + 1f;
                case Ease.InElastic:
                    t -= 1f;
                    return -MathF.Pow(2f, 10f * t) * MathF.Sin((t - period / 4f) * 2f * MathF.PI / period);
                default:
                    return t * (2f - t);
            }
        }
    }

    public class Sequence : Tween
    {
        readonly List<Tween> parts = new List<Tween>();
        readonly List<float> starts = new List<float>();

        internal Sequence()
        {
        }

        public Sequence Append(Tween t)
        {
            return Insert(duration, t);
        }

        public Sequence Insert(float atPosition, Tween t)
        {
            // The sequence drives its parts from now on.
            TweenRunner.Remove(t);
            parts.Add(t);
            starts.Add(atPosition);
            duration = Math.Max(duration, atPosition + t.duration);
            return this;
        }

        internal override void Goto(float position)
        {
            for (int i = 0; i < parts.Count; i++)
            {
                if (!parts[i].done && position >= starts[i])
                    parts[i].Goto(position - starts[i]);
            }
            if (position >= duration)
                Complete();
        }
    }

    public static class DOTween
    {
        public static Sequence Sequence()
        {
            return new Sequence();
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
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return To(target, () => target.localScale, v => target.localScale = v, endValue, Lerp, duration);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            return To(target, () => target.color.a, a => target.color = WithAlpha(target.color, a), endValue, Lerp, duration);
        }

        public static Tweener DOFade(this Text target, float endValue, float duration)
        {
            return To(target, () => target.color.a, a => target.color = WithAlpha(target.color, a), endValue, Lerp, duration);
        }

        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            return To(target, () => target.color.a, a => target.color = WithAlpha(target.color, a), endValue, Lerp, duration);
        }

        public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration)
        {
            return To(target, () => target.color, c => target.color = c, endValue, Lerp, duration);
        }

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
        {
            return To(target, () => target.anchoredPosition, v => target.anchoredPosition = v, endValue, Lerp, duration);
        }

        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration)
        {
            return To(target, () => target.anchoredPosition.x,
                x => target.anchoredPosition = new Vector2(x, target.anchoredPosition.y), endValue, Lerp, duration);
        }

        // The start value is read when the tween starts; eased values past 1 overshoot the end.
        static Tweener To<T>(UnityEngine.Object target, Func<T> get, Action<T> set, T endValue, Func<T, T, float, T> lerp, float duration)
        {
            T from = default(T);
            return new Tweener(target, duration, () => from = get(), e => set(lerp(from, endValue, e)), () => set(endValue));
        }

        static float Lerp(float a, float b, float e)
        {
            return a + (b - a) * e;
        }

        static Vector2 Lerp(Vector2 a, Vector2 b, float e)
        {
            return a + (b - a) * e;
        }

        static Vector3 Lerp(Vector3 a, Vector3 b, float e)
        {
            return a + (b - a) * e;
        }

        static Color Lerp(Color a, Color b, float e)
        {
            return new Color(Lerp(a.r, b.r, e), Lerp(a.g, b.g, e), Lerp(a.b, b.b, e), Lerp(a.a, b.a, e));
        }

        static Color WithAlpha(Color c, float a)
        {
            c.a = a;
            return c;
        }
    }

    // Ticks the running tweens once a frame from a hidden object kept across scenes.
    internal class TweenRunner : MonoBehaviour
    {
        static TweenRunner runner;
        static readonly List<Tween> tweens = new List<Tween>();

        internal static void Add(Tween t)
        {
            if (runner == null)
            {
                // A destroyed runner took its tweens' frames with it.
                tweens.Clear();
                GameObject go = new GameObject("DOTween");
                go.hideFlags = HideFlags.HideInHierarchy;
                DontDestroyOnLoad(go);
                runner = go.AddComponent<TweenRunner>();
            }
            tweens.Add(t);
        }

        internal static void Remove(Tween t)
        {
            tweens.Remove(t);
        }

        void Update()
        {
            // Callbacks may start new tweens; those begin next frame.
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.done)
                {
                    t.elapsed += Time.deltaTime;
                    t.Goto(t.elapsed);
                }
            }
            tweens.RemoveAll(t => t.done);
        }
    }
}
