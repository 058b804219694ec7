// Stand-in for DOTween (DG.Tweening): tweens that advance each frame on scaled time.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);

    public enum Ease
    {
        Unset,
        Linear,
        InQuart,
        OutQuad,
        InBack,
        OutBack,
        OutBounce
    }

    public enum RotateMode
    {
        Fast
    }

    public enum LoopType
    {
        Restart,
        Yoyo
    }

    public abstract class Tween
    {
        internal object target;
        internal float duration;
        internal float delay;
        internal float delayElapsed;
        internal float elapsed;
        internal Ease ease = Ease.OutQuad;
        internal bool speedBased;
        internal bool relative;
        internal bool started;
        internal bool killed;
        internal int loops = 1;
        internal int completedLoops;
        internal LoopType loopType;
        internal TweenCallback onStart;
        internal TweenCallback onComplete;

        /// <summary>
        /// Reads the start value when the tween starts, after its delay.
        /// </summary>
        internal abstract void Setup();

        internal abstract void Apply(float easedPosition);
    }

    public abstract class Tweener : Tween
    {
    }

    /// <summary>
    /// Tweens one value of type T through a getter and a setter.
    /// </summary>
    internal sealed class ValueTweener<T> : Tweener
    {
        readonly DOGetter<T> getter;
        readonly DOSetter<T> setter;
        readonly Func<T, T, float, T> lerp;
        readonly Func<T, T, float> distance;
        readonly Func<T, T, T> add;
        T startValue;
        T endValue;

        internal ValueTweener(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp, Func<T, T, float> distance, Func<T, T, T> add)
        {
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
            this.lerp = lerp;
            this.distance = distance;
            this.add = add;
        }

        internal override void Setup()
        {
            startValue = getter();
            if (relative && add != null)
            {
                endValue = add(startValue, endValue);
            }
            if (speedBased)
            {
                duration = distance(startValue, endValue) / duration;
            }
        }

        internal override void Apply(float easedPosition)
        {
            setter(lerp(startValue, endValue, easedPosition));
        }
    }

    /// <summary>
    /// Moves a transform randomly around where it started and puts it back at the end.
    /// </summary>
    internal sealed class ShakeTweener : Tweener
    {
        readonly Transform shaken;
        readonly float strength;
        readonly bool fadeOut;
        Vector3 startValue;

        internal ShakeTweener(Transform shaken, float duration, float strength, bool fadeOut)
        {
            this.shaken = shaken;
            this.duration = duration;
            this.strength = strength;
            this.fadeOut = fadeOut;
        }

        internal override void Setup()
        {
            startValue = shaken.position;
        }

        internal override void Apply(float easedPosition)
        {
            if (easedPosition >= 1f)
            {
                shaken.position = startValue;
                return;
            }
            float s = fadeOut ? strength * (1f - easedPosition) : strength;
            // A new random offset is picked on every frame, up to s on each axis, unlike DOTween,
            // where vibrato sets how many shakes happen.
            shaken.position = startValue + new Vector3(UnityEngine.Random.Range(-s, s), UnityEngine.Random.Range(-s, s), UnityEngine.Random.Range(-s, s));
        }
    }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();

        static DOTween()
        {
            EngineHost.LateTick += Update;
            EngineHost.OnReset += () => tweens.Clear();
        }

        internal static T Add<T>(T tween, object target) where T : Tween
        {
            tween.target = target;
            tweens.Add(tween);
            return tween;
        }

        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            return Add(new ValueTweener<int>(getter, setter, endValue, duration, (a, b, t) => (int)Math.Round(a + (b - a) * t), (a, b) => Math.Abs(b - a), (a, b) => a + b), null);
        }

        public static Tweener To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
        {
            return Add(new ValueTweener<Vector2>(getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t, (a, b) => Vector2.Distance(a, b), (a, b) => a + b), null);
        }

        /// <summary>
        /// Kills the tweens started on target; with complete they first jump to their end.
        /// </summary>
        internal static int Kill(object target, bool complete)
        {
            int count = 0;
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.killed && ReferenceEquals(t.target, target))
                {
                    t.Kill(complete);
                    count++;
                }
            }
            return count;
        }

        internal static float Evaluate(Ease ease, float t)
        {
            const float s = 1.70158f;
            switch (ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.InQuart:
                    return t * t * t * t;
                case Ease.InBack:
                    return t * t * ((s + 1f) * t - s);
                case Ease.OutBack:
                    t -= 1f;
                    return t * t * ((s + 1f) * t + s) + 1f;
                case Ease.OutBounce:
                    if (t < 1f / 2.75f)
                    {
                        return 7.5625f * t * t;
                    }
                    if (t < 2f / 2.75f)
                    {
                        t -= 1.5f / 2.75f;
                        return 7.5625f * t * t + 0.75f;
                    }
                    if (t < 2.5f / 2.75f)
                    {
                        t -= 2.25f / 2.75f;
                        return 7.5625f * t * t + 0.9375f;
                    }
                    t -= 2.625f / 2.75f;
                    return 7.5625f * t * t + 0.984375f;
                default:
                    return -t * (t - 2f);
            }
        }

        static void Update(float deltaTime)
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (t.killed)
                {
                    continue;
                }
                if (t.target is UnityEngine.Object o && o == null)
                {
                    t.killed = true;
                    continue;
                }
                float step = deltaTime;
                if (t.delayElapsed < t.delay)
                {
                    t.delayElapsed += deltaTime;
                    if (t.delayElapsed < t.delay)
                    {
                        continue;
                    }
                    step = t.delayElapsed - t.delay;
                }
                if (!t.started)
                {
                    t.started = true;
                    t.Setup();
                    t.onStart?.Invoke();
                    if (t.killed)
                    {
                        continue;
                    }
                }
                t.elapsed += step;
                while (t.elapsed >= t.duration && (t.loops < 0 || t.completedLoops + 1 < t.loops) && t.duration > 0f)
                {
                    t.elapsed -= t.duration;
                    t.completedLoops++;
                }
                if (t.elapsed >= t.duration)
                {
                    t.Kill(true);
                }
                else
                {
                    float position = t.elapsed / t.duration;
                    if (t.loopType == LoopType.Yoyo && t.completedLoops % 2 == 1)
                    {
                        position = 1f - position;
                    }
                    t.Apply(Evaluate(t.ease, position));
                }
            }
            tweens.RemoveAll(t => t.killed);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        /// <summary>
        /// The duration given at creation becomes a speed in units per second.
        /// </summary>
        public static T SetSpeedBased<T>(this T t, bool isSpeedBased = true) where T : Tween
        {
            t.speedBased = isSpeedBased;
            return t;
        }

        public static T SetRelative<T>(this T t, bool isRelative = true) where T : Tween
        {
            t.relative = isRelative;
            return t;
        }

        /// <summary>
        /// -1 loops forever.
        /// </summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            t.loops = loops;
            t.loopType = loopType;
            return t;
        }

        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onStart = action;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }

    public static class TweenExtensions
    {
        /// <summary>
        /// With complete the tween first jumps to its end and calls OnComplete.
        /// </summary>
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t.killed)
            {
                return;
            }
            t.killed = true;
            if (complete)
            {
                if (!t.started)
                {
                    t.started = true;
                    t.Setup();
                }
                t.Apply(t.loopType == LoopType.Yoyo && t.completedLoops % 2 == 1 ? 0f : 1f);
                t.onComplete?.Invoke();
            }
        }

        public static bool IsPlaying(this Tween t)
        {
            return !t.killed;
        }
    }
}
