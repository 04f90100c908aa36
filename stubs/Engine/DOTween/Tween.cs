// Stand-in for DOTween's tweens (DG.Tweening): Tween, Tweener (one value from its start to an end
// value, the start taken when it first runs, after its delay) and Sequence (tweens placed on one
// timeline), with the settings the game chains on them (ease, delay, loops, speed
// base, From, OnComplete...). As in DOTween's safe mode, a tween whose target is destroyed dies.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public abstract class Tween
    {
        internal object target;
        internal float delay;
        internal float duration;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal Ease easeType = DOTween.defaultEaseType;
        internal bool isSpeedBased;
        internal bool autoKill = DOTween.defaultAutoKill;
        internal TweenCallback onComplete;

        internal bool active = true;
        internal bool isPlaying = true;
        internal bool isComplete;
        internal Sequence sequenceParent;
        bool startupDone;
        float elapsedDelay;

        protected Tween(float duration)
        {
            this.duration = duration;
            DOTween.Add(this);
        }

        // Length of all loops (one loop for infinite ones, as a sequence places them).
        internal float fullDuration { get { return duration * (loops < 1 ? 1 : loops); } }

        internal abstract void Startup();
        internal abstract void Apply(float easedFraction);

        internal void Update(float dt)
        {
            if (!isPlaying || isComplete) return;
            if (elapsedDelay < delay)
            {
                elapsedDelay += dt;
                if (elapsedDelay < delay) return;
                dt = elapsedDelay - delay;
            }
            Goto(position + dt);
        }

        internal float position;

        // Puts the tween at this time of its timeline (delay excluded); reaching the end completes it.
        internal void Goto(float pos)
        {
            if (!active) return;
            if (target is UnityEngine.Object && (UnityEngine.Object)target == null)
            {
                Kill();
                return;
            }
            if (!startupDone)
            {
                startupDone = true;
                Startup();
            }
            bool complete = false;
            if (loops != -1 && pos >= duration * loops)
            {
                pos = duration * loops;
                complete = true;
            }
            if (pos < 0f) pos = 0f;
            position = pos;

            int loopIndex;
            float fraction;
            if (duration <= 0f)
            {
                loopIndex = loops > 0 ? loops - 1 : 0;
                fraction = 1f;
            }
            else
            {
                loopIndex = (int)(pos / duration);
                float rest = pos - loopIndex * duration;
                if (complete && loopIndex > 0 && rest <= 0f)
                {
                    loopIndex--;
                    rest = duration;
                }
                fraction = Mathf.Clamp01(rest / duration);
            }
            if (loopType == LoopType.Yoyo && loopIndex % 2 == 1) fraction = 1f - fraction;

            try
            {
                Apply(Eases.Evaluate(easeType, fraction));
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                Kill();
                return;
            }

            if (complete && !isComplete)
            {
                isComplete = true;
                isPlaying = false;
                if (onComplete != null) onComplete();
                if (autoKill && sequenceParent == null) Kill();
            }
            else if (!complete) isComplete = false;
        }

        internal void Complete()
        {
            if (active && loops != -1) Goto(duration * loops);
        }

        internal virtual void Kill()
        {
            active = false;
            isPlaying = false;
            DOTween.Remove(this);
        }
    }

    public abstract class Tweener : Tween
    {
        protected Tweener(float duration) : base(duration) { }

        internal abstract void SetFrom();
    }

    // One value from its start (read when the tween starts) to the end value.
    internal sealed class ValueTweener<T> : Tweener
    {
        readonly DOGetter<T> getter;
        readonly DOSetter<T> setter;
        readonly Func<T, T, float, T> lerp;
        readonly Func<T, T, float> distance;
        internal Func<T, T, T> adjustEnd;   // the end value as seen from the start (rotations)
        T startValue;
        T endValue;
        bool isFrom;

        internal ValueTweener(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp, Func<T, T, float> distance)
            : base(duration)
        {
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.lerp = lerp;
            this.distance = distance;
        }

        internal override void Startup()
        {
            if (!isFrom) startValue = getter();
            if (adjustEnd != null) endValue = adjustEnd(startValue, endValue);
            if (isSpeedBased) duration = duration > 0f ? distance(startValue, endValue) / duration : 0f;
        }

        internal override void Apply(float easedFraction) { setter(lerp(startValue, endValue, easedFraction)); }

        // The given value becomes the start (shown at once) and the current one the end.
        internal override void SetFrom()
        {
            isFrom = true;
            startValue = endValue;
            endValue = getter();
            setter(startValue);
        }
    }

    // Shakes a position around where it was: moves through points in random directions whose
    // distance falls from strength to 0, then back to the start.
    internal sealed class ShakeTweener : Tweener
    {
        readonly DOGetter<Vector3> getter;
        readonly DOSetter<Vector3> setter;
        readonly float strength;
        readonly int vibrato;
        readonly float randomness;
        readonly bool fadeOut;
        Vector3 start;
        Vector3[] points;

        internal ShakeTweener(DOGetter<Vector3> getter, DOSetter<Vector3> setter, float duration, float strength, int vibrato, float randomness, bool fadeOut)
            : base(duration)
        {
            this.getter = getter;
            this.setter = setter;
            this.strength = strength;
            this.vibrato = vibrato;
            this.randomness = randomness;
            this.fadeOut = fadeOut;
            easeType = Ease.Linear;
        }

        internal override void Startup()
        {
            start = getter();
            int count = (int)(vibrato * duration);
            if (count < 2) count = 2;
            points = new Vector3[count];
            float magnitude = strength;
            float decay = strength / count;
            float angle = UnityEngine.Random.Range(0f, 360f);
            for (int i = 0; i < count - 1; i++)
            {
                if (i > 0) angle = angle - 180f + UnityEngine.Random.Range(-randomness, randomness);
                float rad = angle * Mathf.Deg2Rad;
                points[i] = new Vector3(Mathf.Cos(rad) * magnitude, Mathf.Sin(rad) * magnitude, 0f);
                if (fadeOut) magnitude -= decay;
            }
            points[count - 1] = Vector3.zero;
        }

        internal override void Apply(float easedFraction)
        {
            float f = Mathf.Clamp01(easedFraction) * points.Length;
            int i = Mathf.Min((int)f, points.Length - 1);
            Vector3 from = i == 0 ? Vector3.zero : points[i - 1];
            setter(start + Vector3.LerpUnclamped(from, points[i], Mathf.Clamp01(f - i)));
        }

        internal override void SetFrom() { }
    }

    // Tweens on one timeline; the nested tweens run only through it.
    public sealed class Sequence : Tween
    {
        struct Item
        {
            internal float at;
            internal Tween tween;
        }

        readonly List<Item> items = new List<Item>();
        float lastStart;

        internal Sequence() : base(0f)
        {
            easeType = Ease.Linear;
        }

        internal void Insert(float at, Tween t)
        {
            if (t == null || t.sequenceParent != null) return;
            t.sequenceParent = this;
            DOTween.Remove(t);
            at += t.delay;
            t.delay = 0f;
            items.Add(new Item { at = at, tween = t });
            lastStart = at;
            duration = Mathf.Max(duration, at + t.fullDuration);
        }

        internal void Append(Tween t) { Insert(duration, t); }

        internal void Join(Tween t) { Insert(lastStart, t); }

        internal override void Startup() { }

        internal override void Apply(float easedFraction)
        {
            float time = easedFraction * duration;
            foreach (Item item in items.ToArray())
                if (item.tween.active && (time >= item.at || item.tween.position > 0f))
                    item.tween.Goto(Mathf.Clamp(time - item.at, 0f, item.tween.fullDuration));
        }

        internal override void Kill()
        {
            base.Kill();
            foreach (Item item in items)
                item.tween.Kill();
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.easeType = ease;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        // -1 loops forever.
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            if (t.sequenceParent != null) return t;
            t.loops = loops < -1 ? -1 : (loops == 0 ? 1 : loops);
            t.loopType = loopType;
            return t;
        }

        // The duration given is a speed (units a second) instead.
        public static T SetSpeedBased<T>(this T t) where T : Tween
        {
            t.isSpeedBased = true;
            return t;
        }

        public static T SetAs<T>(this T t, TweenParams tweenParams) where T : Tween
        {
            // Only onComplete is taken from the TweenParams in this stub, and the delay, loops,
            // loop type and ease go back to their defaults, unlike DOTween, where SetAs copies
            // each of these settings from the TweenParams as well.
            t.onComplete = tweenParams.onComplete;
            t.delay = 0f;
            t.loops = 1;
            t.loopType = LoopType.Restart;
            t.easeType = t is Sequence ? Ease.Linear : DOTween.defaultEaseType;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static T From<T>(this T t) where T : Tweener
        {
            t.SetFrom();
            return t;
        }

        public static Sequence Append(this Sequence s, Tween t)
        {
            s.Append(t);
            return s;
        }

        public static Sequence Insert(this Sequence s, float atPosition, Tween t)
        {
            s.Insert(atPosition, t);
            return s;
        }

    }

    // The ease curves (Robert Penner's equations, as DOTween computes them), on a 0..1 time.
    internal static class Eases
    {
        const float Overshoot = 1.70158f;
        const float PiOver2 = Mathf.PI * 0.5f;
        const float TwoPi = Mathf.PI * 2f;

        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return -(float)Math.Cos(t * PiOver2) + 1f;
                case Ease.OutSine: return (float)Math.Sin(t * PiOver2);
                case Ease.InOutSine: return -0.5f * ((float)Math.Cos(Mathf.PI * t) - 1f);
                case Ease.InQuad: return t * t;
                case Ease.OutQuad: return -t * (t - 2f);
                case Ease.InOutQuad:
                    t *= 2f;
                    if (t < 1f) return 0.5f * t * t;
                    t -= 1f;
                    return -0.5f * (t * (t - 2f) - 1f);
                case Ease.InCubic: return t * t * t;
                case Ease.OutCubic: t -= 1f; return t * t * t + 1f;
                case Ease.InOutCubic:
                    t *= 2f;
                    if (t < 1f) return 0.5f * t * t * t;
                    t -= 2f;
                    return 0.5f * (t * t * t + 2f);
                case Ease.InQuart: return t * t * t * t;
                case Ease.OutQuart: t -= 1f; return -(t * t * t * t - 1f);
                case Ease.InOutQuart:
                    t *= 2f;
                    if (t < 1f) return 0.5f * t * t * t * t;
                    t -= 2f;
                    return -0.5f * (t * t * t * t - 2f);
                case Ease.InQuint: return t * t * t * t * t;
                case Ease.OutQuint: t -= 1f; return t * t * t * t * t + 1f;
                case Ease.InOutQuint:
                    t *= 2f;
                    if (t < 1f) return 0.5f * t * t * t * t * t;
                    t -= 2f;
                    return 0.5f * (t * t * t * t * t + 2f);
                case Ease.InExpo: return t == 0f ? 0f : (float)Math.Pow(2, 10 * (t - 1f));
                case Ease.OutExpo: return t == 1f ? 1f : -(float)Math.Pow(2, -10 * t) + 1f;
                case Ease.InOutExpo:
                    if (t == 0f) return 0f;
                    if (t == 1f) return 1f;
                    t *= 2f;
                    if (t < 1f) return 0.5f * (float)Math.Pow(2, 10 * (t - 1f));
                    return 0.5f * (-(float)Math.Pow(2, -10 * (t - 1f)) + 2f);
                case Ease.InCirc: return -((float)Math.Sqrt(1f - t * t) - 1f);
                case Ease.OutCirc: t -= 1f; return (float)Math.Sqrt(1f - t * t);
                case Ease.InOutCirc:
                    t *= 2f;
                    if (t < 1f) return -0.5f * ((float)Math.Sqrt(1f - t * t) - 1f);
                    t -= 2f;
                    return 0.5f * ((float)Math.Sqrt(1f - t * t) + 1f);
                case Ease.InElastic:
                {
                    if (t == 0f) return 0f;
                    if (t == 1f) return 1f;
                    float p = 0.3f, s = p / TwoPi * (float)Math.Asin(1f / Overshoot);
                    t -= 1f;
                    return -(float)(Overshoot * Math.Pow(2, 10 * t) * Math.Sin((t - s) * TwoPi / p));
                }
                case Ease.OutElastic:
                {
                    if (t == 0f) return 0f;
                    if (t == 1f) return 1f;
                    float p = 0.3f, s = p / TwoPi * (float)Math.Asin(1f / Overshoot);
                    return (float)(Overshoot * Math.Pow(2, -10 * t) * Math.Sin((t - s) * TwoPi / p) + 1f);
                }
                case Ease.InOutElastic:
                {
                    if (t == 0f) return 0f;
                    t *= 2f;
                    if (t == 2f) return 1f;
                    float p = 0.3f * 1.5f, s = p / TwoPi * (float)Math.Asin(1f / Overshoot);
                    t -= 1f;
                    if (t < 0f) return -0.5f * (float)(Overshoot * Math.Pow(2, 10 * t) * Math.Sin((t - s) * TwoPi / p));
                    return (float)(Overshoot * Math.Pow(2, -10 * t) * Math.Sin((t - s) * TwoPi / p) * 0.5f + 1f);
                }
                case Ease.InBack: return t * t * ((Overshoot + 1f) * t - Overshoot);
                case Ease.OutBack: t -= 1f; return t * t * ((Overshoot + 1f) * t + Overshoot) + 1f;
                case Ease.InOutBack:
                {
                    float s = Overshoot * 1.525f;
                    t *= 2f;
                    if (t < 1f) return 0.5f * (t * t * ((s + 1f) * t - s));
                    t -= 2f;
                    return 0.5f * (t * t * ((s + 1f) * t + s) + 2f);
                }
                case Ease.InBounce: return 1f - OutBounce(1f - t);
                case Ease.OutBounce: return OutBounce(t);
                case Ease.InOutBounce:
                    if (t < 0.5f) return (1f - OutBounce(1f - t * 2f)) * 0.5f;
                    return OutBounce(t * 2f - 1f) * 0.5f + 0.5f;
                default: return -t * (t - 2f);   // Unset: the default ease (OutQuad)
            }
        }

        static float OutBounce(float t)
        {
            if (t < 1f / 2.75f) return 7.5625f * t * t;
            if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
            if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
            t -= 2.625f / 2.75f;
            return 7.5625f * t * t + 0.984375f;
        }
    }
}
