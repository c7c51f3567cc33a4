// Stand-in for the DOTween plug-in (namespace DG.Tweening): tweens, sequences and the shortcut extensions the
// scripts use, run on the driver's simulated time (Driver.Tick, Time.deltaTime). A tween, or a sequence holding
// one, dies silently when its target is destroyed; all tweens are dropped on Driver.OnReset.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    /// OutQuad is DOTween's default ease.
    public enum Ease { OutQuad, Linear, InSine, OutSine }
    public enum PathType { Linear, CatmullRom }
    public enum PathMode { Ignore, Full3D }

    public abstract class Tween
    {
        internal object target;
        internal float duration, delay, elapsed;
        internal int loops = 1, loop;
        internal TweenCallback onComplete;
        internal bool killed;

        internal float FullDuration => duration * (loops < 0 ? 1 : loops);
        internal virtual bool TargetDead => target is UnityEngine.Object o && o == null;

        /// Show the state at time t of its whole run (loops included); true once the run is over.
        internal bool Goto(float t)
        {
            if (TargetDead) return true;
            bool over = loops >= 0 && t >= FullDuration;
            if (duration <= 0) { Render(1f); return over; }
            int now = over ? Math.Max(loops, 1) - 1 : (int)(t / duration);
            if (now != loop) { loop = now; Restart(); }
            Render(over ? 1f : t / duration - now);
            return over;
        }

        internal abstract void Render(float fraction);
        internal virtual void Restart() { }

        /// A callback's exception is logged and the tweens go on, as DOTween's safe mode does.
        internal static void Safe(TweenCallback callback)
        {
            try { callback?.Invoke(); }
            catch (Exception e) { Debug.LogException(e); }
        }

        internal void Step(float dt)
        {
            if (delay > 0) { delay -= dt; if (delay > 0) return; dt = -delay; delay = 0; }
            elapsed += dt;
            if (Goto(elapsed)) { killed = true; if (!TargetDead) Safe(onComplete); }
        }
    }

    public class Tweener : Tween
    {
        readonly Func<Action<float>> begin;
        Action<float> apply;
        internal Ease ease;

        internal Tweener(object target, float duration, Func<Action<float>> begin)
        {
            this.target = target; this.duration = duration; this.begin = begin;
        }

        internal override void Render(float fraction)
        {
            if (apply == null) apply = begin();
            apply(Eased(fraction));
        }

        float Eased(float x)
        {
            switch (ease)
            {
                case Ease.Linear: return x;
                case Ease.InSine: return 1 - (float)Math.Cos(x * Math.PI / 2);
                case Ease.OutSine: return (float)Math.Sin(x * Math.PI / 2);
                default: return 1 - (1 - x) * (1 - x);
            }
        }
    }

    public class Sequence : Tween
    {
        readonly List<(float at, Tween tween)> items = new List<(float, Tween)>();
        readonly HashSet<Tween> done = new HashSet<Tween>();

        internal Sequence() { }
        internal override bool TargetDead => items.Exists(i => i.tween.TargetDead);

        public Sequence Append(Tween t)
        {
            DOTween.active.Remove(t);
            items.Add((duration, t));
            duration += t.FullDuration;
            return this;
        }

        internal override void Restart() { done.Clear(); }

        internal override void Render(float fraction)
        {
            float now = fraction * duration;
            foreach (var (at, t) in items)
                if (now >= at && !done.Contains(t) && t.Goto(now - at))
                {
                    done.Add(t);
                    Safe(t.onComplete);
                }
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> active = new List<Tween>();

        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Hook()
        {
            Driver.Tick += Update;
            Driver.OnReset += active.Clear;
        }

        static void Update()
        {
            foreach (Tween t in active.ToArray())
                if (!t.killed) t.Step(Time.deltaTime);
            active.RemoveAll(t => t.killed);
        }

        public static Sequence Sequence()
        {
            var s = new Sequence();
            active.Add(s);
            return s;
        }

        internal static void Kill(object target)
        {
            foreach (Tween t in active)
                if (Equals(t.target, target)) t.killed = true;
        }

        internal static Tweener To(object target, float duration, Func<Action<float>> begin)
        {
            var t = new Tweener(target, duration, begin);
            active.Add(t);
            return t;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static Tweener SetEase(this Tweener t, Ease ease) { t.ease = ease; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        /// -1 loops forever.
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    public static class ShortcutExtensions
    {
        static Vector3 Lerp(Vector3 a, Vector3 b, float f) => a + (b - a) * f;

        internal static Tweener Vector(object target, float duration, Func<Vector3> get, Action<Vector3> set, Vector3 end) =>
            DOTween.To(target, duration, () => { Vector3 s = get(); return f => set(Lerp(s, end, f)); });

        /// <summary>
        /// snapping is ignored in this stub; when it is true, DOTween rounds the tweened values to
        /// whole numbers.
        /// </summary>
        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration, bool snapping = false) =>
            Vector(t, duration, () => t.localPosition, v => t.localPosition = v, endValue);

        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration) =>
            Vector(t, duration, () => t.localScale, v => t.localScale = v, endValue);

        public static Tweener DOScale(this Transform t, float endValue, float duration) =>
            t.DOScale(new Vector3(endValue, endValue, endValue), duration);

        /// Straight segments through the waypoints at constant speed (a CatmullRom path is drawn straight too).
        public static Tweener DOLocalPath(this Transform t, Vector3[] path, float duration, PathType pathType = PathType.Linear,
            PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null) =>
            DOTween.To(t, duration, () =>
            {
                // pathMode, resolution and gizmoColor have no effect in this stub; in DOTween,
                // resolution sets how finely curved paths are sampled.
                var pts = new List<Vector3> { t.localPosition };
                pts.AddRange(path);
                var len = new float[pts.Count];
                for (int i = 1; i < pts.Count; i++) len[i] = len[i - 1] + Vector3.Distance(pts[i - 1], pts[i]);
                return f =>
                {
                    if (pts.Count == 1) return;
                    float d = f * len[len.Length - 1];
                    int i = 1;
                    while (i < len.Length - 1 && len[i] < d) i++;
                    float seg = len[i] - len[i - 1];
                    t.localPosition = Lerp(pts[i - 1], pts[i], seg <= 0 ? 1 : (d - len[i - 1]) / seg);
                };
            });

        public static Tweener DOFade(this Image g, float endValue, float duration) =>
            DOTween.To(g, duration, () => { Color s = g.color; return f => g.color = new Color(s.r, s.g, s.b, s.a + (endValue - s.a) * f); });

        /// <summary>
        /// Takes no complete flag and returns nothing here, unlike DOTween's DOKill, which can
        /// complete the tweens first and returns how many it killed.
        /// </summary>
        public static void DOKill(this Component target) => DOTween.Kill(target);
    }
}
