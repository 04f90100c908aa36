// Stand-in for the DOTween library (DG.Tweening): the static DOTween entry points, the enums and
// delegates the game names, and the runner: a hidden DontDestroyOnLoad object whose Update moves
// every playing tween on by Time.deltaTime.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
    using DG.Tweening.Core;

    public delegate void TweenCallback();

    public enum Ease
    {
        /// <summary>
        /// Holds fewer values than DOTween's Ease, which also has Flash, InFlash, OutFlash and
        /// InOutFlash.
        /// </summary>
        Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic,
        InQuart, OutQuart, InOutQuart, InQuint, OutQuint, InOutQuint, InExpo, OutExpo, InOutExpo,
        InCirc, OutCirc, InOutCirc, InElastic, OutElastic, InOutElastic, InBack, OutBack, InOutBack,
        InBounce, OutBounce, InOutBounce,
    }

    public enum LoopType { Restart, Yoyo, Incremental }

    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }

    public static class DOTween
    {
        public static Ease defaultEaseType = Ease.OutQuad;
        public static bool defaultAutoKill = true;
        public static float timeScale = 1f;

        internal static readonly List<Tween> s_Active = new List<Tween>();
        static GameObject s_Runner;

        // A reset of the player (between test runs) forgets every tween and the runner.
        static DOTween()
        {
            PlayerLoop.Resetting += () =>
            {
                s_Active.Clear();
                s_Runner = null;
            };
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return new ValueTweener<float>(getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t, (a, b) => Math.Abs(b - a));
        }

        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            return new ValueTweener<int>(getter, setter, endValue, duration, (a, b, t) => (int)Math.Round(a + (b - a) * t), (a, b) => Math.Abs(b - a));
        }

        public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
        {
            return new ValueTweener<Color>(getter, setter, endValue, duration,
                (a, b, t) => new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t),
                (a, b) => Math.Abs(b.a - a.a));
        }

        public static Sequence Sequence() { return new Sequence(); }

        // Sends every tween to its end (infinite loops excepted), firing OnComplete; returns how many.
        public static int CompleteAll()
        {
            int count = 0;
            foreach (Tween t in s_Active.ToArray())
                if (t.active && t.loops != -1 && !t.isComplete)
                {
                    t.Complete();
                    count++;
                }
            return count;
        }

        internal static void Add(Tween t)
        {
            if (s_Runner == null)
            {
                s_Runner = new GameObject("[DOTween]");
                s_Runner.hideFlags = HideFlags.HideAndDontSave;
                UnityEngine.Object.DontDestroyOnLoad(s_Runner);
                s_Runner.AddComponent<DOTweenComponent>();
            }
            s_Active.Add(t);
        }

        internal static void Remove(Tween t) { s_Active.Remove(t); }
    }

    // The runner's script: moves every playing tween on by the frame's time.
    public class DOTweenComponent : MonoBehaviour
    {
        void Update()
        {
            float dt = Time.deltaTime * DOTween.timeScale;
            foreach (Tween t in DOTween.s_Active.ToArray())
                if (t.active && t.sequenceParent == null) t.Update(dt);
        }
    }

    /// <summary>
    /// In this stub it carries only an OnComplete callback; DOTween's TweenParams also sets ease,
    /// loops, delay and other tween options.
    /// </summary>
    public class TweenParams
    {
        internal TweenCallback onComplete;

        public TweenParams OnComplete(TweenCallback action)
        {
            onComplete = action;
            return this;
        }
    }
}
