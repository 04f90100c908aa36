// Stand-in for DOTween's shortcut extensions (DG.Tweening): the Transform and Material tweens the
// game starts (DOMove, DOLocalMove, DOScale, DORotate, DOShakePosition, DOColor...) and DOKill.
using System;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return Vector3.LerpUnclamped(a, b, t); }

        static float Distance(Vector3 a, Vector3 b) { return Vector3.Distance(a, b); }

        static Vector3 Snap(Vector3 v, bool snapping)
        {
            return snapping ? new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), (float)Math.Round(v.z)) : v;
        }

        static Tweener V3(object target, DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            Tweener t = new ValueTweener<Vector3>(getter, setter, endValue, duration, Lerp, Distance);
            t.target = target;
            return t;
        }

        static Tweener F(object target, DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration, bool snapping)
        {
            Tweener t = new ValueTweener<float>(getter, setter, endValue, duration,
                (a, b, f) => snapping ? (float)Math.Round(a + (b - a) * f) : a + (b - a) * f, (a, b) => Math.Abs(b - a));
            t.target = target;
            return t;
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return V3(target, () => target.position, x => target.position = Snap(x, snapping), endValue, duration);
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return F(target, () => target.position.x, x => { Vector3 p = target.position; p.x = x; target.position = p; }, endValue, duration, snapping);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return V3(target, () => target.localPosition, x => target.localPosition = Snap(x, snapping), endValue, duration);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return F(target, () => target.localPosition.x, x => { Vector3 p = target.localPosition; p.x = x; target.localPosition = p; }, endValue, duration, snapping);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return F(target, () => target.localPosition.y, y => { Vector3 p = target.localPosition; p.y = y; target.localPosition = p; }, endValue, duration, snapping);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return V3(target, () => target.localScale, x => target.localScale = x, endValue, duration);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return DOScale(target, new Vector3(endValue, endValue, endValue), duration);
        }

        // Fast: the shortest way to the end angles (each taken below 360); FastBeyond360: all the
        // way; the axis-add modes add the angles to the start.
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            ValueTweener<Vector3> t = new ValueTweener<Vector3>(() => target.eulerAngles, x => target.rotation = Quaternion.Euler(x), endValue, duration, Lerp, Distance);
            t.target = target;
            t.adjustEnd = (start, end) =>
            {
                // Here both axis-add modes add the end angles to the start Euler angles in the
                // same way. In DOTween, WorldAxisAdd rotates about the world axes and LocalAxisAdd
                // about the object's own axes, as Transform.Rotate does with Space.World and
                // Space.Self.
                if (mode != RotateMode.Fast) return mode == RotateMode.FastBeyond360 ? end : start + end;
                Vector3 change = new Vector3(Shortest(Wrap(end.x) - start.x), Shortest(Wrap(end.y) - start.y), Shortest(Wrap(end.z) - start.z));
                return start + change;
            };
            return t;
        }

        static float Wrap(float angle) { return angle > 360f ? angle % 360f : angle; }

        static float Shortest(float change)
        {
            float abs = change > 0f ? change : -change;
            if (abs > 180f) return change > 0f ? -(360f - abs) : 360f - abs;
            return change;
        }

        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1f, int vibrato = 10, float randomness = 90f, bool snapping = false, bool fadeOut = true)
        {
            Tweener t = new ShakeTweener(() => target.position, x => target.position = Snap(x, snapping), duration, strength, vibrato, randomness, fadeOut);
            t.target = target;
            return t;
        }

        public static Tweener DOColor(this Material target, Color endValue, float duration)
        {
            Tweener t = DOTween.To(() => target.color, x => target.color = x, endValue, duration);
            t.target = target;
            return t;
        }

        // Kills (or first completes) the tweens of this target; returns how many.
        public static int DOKill(this Component target, bool complete = false)
        {
            int count = 0;
            foreach (Tween t in DOTween.s_Active.ToArray())
                if (t.active && ReferenceEquals(t.target, target))
                {
                    if (complete) t.Complete();
                    t.Kill();
                    count++;
                }
            return count;
        }
    }
}
