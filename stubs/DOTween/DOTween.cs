// Stand-in for DOTween (DG.Tweening): tweens run on the stand-in engine's simulated frames (not the real library).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public enum Ease { Linear, InQuad, OutQuad, InOutQuad }
    public enum RotateMode { Fast, FastBeyond360 }
    public enum PathType { Linear, CatmullRom }
    public enum PathMode { Full3D }

    public abstract class Tween
    {
        public TweenCallback onComplete;
        internal float duration, elapsed;
        internal int loops = 1;
        internal Ease ease = Ease.OutQuad;
        internal UnityEngine.Object target;
        internal Func<Action<float>> setup;
        Action<float> apply;

        // Advances by dt seconds; false once the tween is over (completed, or its target destroyed).
        internal bool Tick(float dt)
        {
            if (target is not null && target == null) return false;
            float t = elapsed += dt;
            apply ??= setup();
            bool done = loops >= 0 && t >= duration * loops;
            float p = done || duration <= 0 ? 1 : t % duration / duration;
            apply(Evaluate(p));
            if (done) onComplete?.Invoke();
            return !done;
        }

        float Evaluate(float p)
        {
            switch (ease)
            {
                case Ease.Linear: return p;
                case Ease.InQuad: return p * p;
                case Ease.InOutQuad: return p < 0.5f ? 2 * p * p : 1 - 2 * (1 - p) * (1 - p);
                default: return p * (2 - p);
            }
        }
    }

    public class Tweener : Tween { }

    public static class DOTween
    {
        static readonly List<Tween> s_Tweens = new List<Tween>();
        static bool s_Hooked;

        internal static Tweener Add(UnityEngine.Object target, float duration, Func<Action<float>> setup)
        {
            if (!s_Hooked) { s_Hooked = true; Engine.Frame += Update; }
            var tween = new Tweener { target = target, duration = duration, setup = setup };
            s_Tweens.Add(tween);
            return tween;
        }

        static void Update(float dt)
        {
            foreach (var tween in s_Tweens.ToArray())
            {
                bool alive;
                try { alive = tween.Tick(dt); }
                catch (Exception e) { Debug.LogWarning(e); alive = false; }
                if (!alive) s_Tweens.Remove(tween);
            }
        }

        internal static void KillAll() { s_Tweens.Clear(); }

        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            return Add(null, duration, () => { var from = getter(); return p => setter(from + (endValue - from) * p); });
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    public static class ShortcutExtensions
    {
        static Vector3 Lerp(Vector3 a, Vector3 b, float p) { return a + (b - a) * p; }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Add(target, duration, () => { var from = target.localScale; return p => target.localScale = Lerp(from, endValue, p); });
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return DOTween.Add(target, duration, () =>
            {
                var from = target.localPosition;
                return p => { var v = target.localPosition; v.y = from.y + (endValue - from.y) * p; target.localPosition = v; };
            });
        }

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration)
        {
            return DOTween.Add(target, duration, () =>
            {
                var from = target.anchoredPosition;
                return p => { var v = target.anchoredPosition; v.y = from.y + (endValue - from.y) * p; target.anchoredPosition = v; };
            });
        }

        // FastBeyond360 turns by the whole difference; Fast takes the shortest way on each axis.
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return DOTween.Add(target, duration, () =>
            {
                var from = target.eulerAngles;
                var d = endValue - from;
                if (mode == RotateMode.Fast) d = new Vector3(Shortest(d.x), Shortest(d.y), Shortest(d.z));
                return p => target.eulerAngles = from + d * p;
            });
        }

        static float Shortest(float d) { d %= 360; return d > 180 ? d - 360 : d < -180 ? d + 360 : d; }

        // Moves the world position from where it is through the waypoints, at a steady speed along the chords.
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10)
        {
            // pathMode and resolution are unused in this stub. DOTween uses resolution to sample
            // curved paths when it measures their length and speed.
            return DOTween.Add(target, duration, () =>
            {
                var pts = new List<Vector3> { target.position };
                pts.AddRange(path);
                var cum = new float[pts.Count];
                for (int i = 1; i < pts.Count; i++) cum[i] = cum[i - 1] + Vector3.Distance(pts[i - 1], pts[i]);
                return p =>
                {
                    float d = p * cum[pts.Count - 1];
                    int i = 0;
                    while (i < pts.Count - 2 && (cum[i + 1] <= d || cum[i + 1] == cum[i])) i++;
                    float len = cum[i + 1] - cum[i], u = len > 0 ? Math.Clamp((d - cum[i]) / len, 0, 1) : 1;
                    target.position = pathType == PathType.Linear ? Lerp(pts[i], pts[i + 1], u)
                        : CatmullRom(pts[Math.Max(i - 1, 0)], pts[i], pts[i + 1], pts[Math.Min(i + 2, pts.Count - 1)], u);
                };
            });
        }

        static Vector3 CatmullRom(Vector3 a, Vector3 b, Vector3 c, Vector3 d, float u)
        {
            return 0.5f * (2 * b + (c - a) * u + (2 * a - 5 * b + 4 * c - d) * (u * u) + (3 * b - a - 3 * c + d) * (u * u * u));
        }
    }
}
