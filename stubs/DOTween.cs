// Stand-in for the DOTween plug-in (namespace DG.Tweening): tweens, sequences and the shortcut extensions the
// scripts use, run on the driver's simulated time (Driver.Tick, Time.deltaTime). A tween dies silently when its
// target is destroyed; all tweens are dropped on Driver.OnReset.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public enum Ease { Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, OutBack }
    public enum LoopType { Restart, Yoyo }
    public enum PathType { Linear, CatmullRom }
    public enum PathMode { Ignore, Full3D, TopDown2D, Sidescroller2D }

    public abstract class Tween
    {
        internal object target;
        internal float duration, delay, elapsed;
        internal int loops = 1, loop;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete;
        internal bool killed;

        internal float FullDuration => duration * (loops < 0 ? 1 : loops);
        internal bool TargetDead => target is UnityEngine.Object o && o == null;

        /// Show the state at time t of its whole run (loops included); true once the run is over.
        internal bool Goto(float t)
        {
            if (TargetDead) return true;
            bool over = loops >= 0 && t >= FullDuration;
            if (duration <= 0) { Render(1f); return over; }
            int now = over ? Math.Max(loops, 1) - 1 : (int)(t / duration);
            float local = over ? duration : t - now * duration;
            if (now != loop) { loop = now; Restart(); }
            if (loopType == LoopType.Yoyo && loop % 2 == 1) local = duration - local;
            Render(local / duration);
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

        public void Kill(bool complete = false)
        {
            if (killed) return;
            killed = true;
            if (complete && !TargetDead) { Goto(FullDuration); Safe(onComplete); }
        }
    }

    public class Tweener : Tween
    {
        readonly Func<Action<float>> begin;
        Action<float> apply;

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
                case Ease.InOutSine: return (float)(1 - Math.Cos(x * Math.PI)) / 2;
                case Ease.InQuad: return x * x;
                case Ease.InOutQuad: return x < 0.5f ? 2 * x * x : 1 - 2 * (1 - x) * (1 - x);
                case Ease.OutBack: { float s = 1.70158f, y = x - 1; return y * y * ((s + 1) * y + s) + 1; }
                default: return 1 - (1 - x) * (1 - x);
            }
        }
    }

    public class Sequence : Tween
    {
        readonly List<(float at, Tween tween)> items = new List<(float, Tween)>();
        readonly List<(float at, TweenCallback cb)> callbacks = new List<(float, TweenCallback)>();
        readonly HashSet<int> done = new HashSet<int>();
        float lastStart;

        internal Sequence() { ease = Ease.Linear; }

        public Sequence Append(Tween t) { return Insert(duration, t); }
        public Sequence Join(Tween t) { return Insert(lastStart, t); }
        public Sequence AppendInterval(float interval) { duration += interval; return this; }
        public Sequence AppendCallback(TweenCallback callback) { callbacks.Add((duration, callback)); return this; }

        public Sequence Insert(float atPosition, Tween t)
        {
            DOTween.active.Remove(t);
            items.Add((atPosition, t));
            lastStart = atPosition;
            duration = Math.Max(duration, atPosition + t.FullDuration);
            return this;
        }

        internal override void Restart() { done.Clear(); }

        internal override void Render(float fraction)
        {
            float now = fraction * duration;
            for (int i = 0; i < items.Count; i++)
            {
                var (at, t) = items[i];
                if (now >= at && !done.Contains(i) && t.Goto(now - at))
                {
                    done.Add(i);
                    if (!t.TargetDead) Safe(t.onComplete);
                }
            }
            for (int i = 0; i < callbacks.Count; i++)
                if (now >= callbacks[i].at && done.Add(~i)) Safe(callbacks[i].cb);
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
            {
                if (!t.killed && t.TargetDead) t.killed = true;
                if (!t.killed) t.Step(Time.deltaTime);
            }
            active.RemoveAll(t => t.killed);
        }

        public static Sequence Sequence()
        {
            var s = new Sequence();
            active.Add(s);
            return s;
        }

        public static int Kill(object target, bool complete = false)
        {
            int n = 0;
            foreach (Tween t in active.ToArray())
                if (!t.killed && Equals(t.target, target)) { t.Kill(complete); n++; }
            return n;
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
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease == Ease.Unset ? Ease.OutQuad : ease; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            t.loops = loops == 0 ? 1 : loops; t.loopType = loopType; return t;
        }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    public static class ShortcutExtensions
    {
        static Vector3 Lerp(Vector3 a, Vector3 b, float f)
        {
            return new Vector3(a.x + (b.x - a.x) * f, a.y + (b.y - a.y) * f, a.z + (b.z - a.z) * f);
        }

        static Color Lerp(Color a, Color b, float f)
        {
            return new Color(a.r + (b.r - a.r) * f, a.g + (b.g - a.g) * f, a.b + (b.b - a.b) * f, a.a + (b.a - a.a) * f);
        }

        static Tweener Vector(object target, float duration, Func<Vector3> get, Action<Vector3> set, Vector3 end)
        {
            return DOTween.To(target, duration, () => { Vector3 s = get(); return f => set(Lerp(s, end, f)); });
        }

        static Tweener Colour(object target, float duration, Func<Color> get, Action<Color> set, Color? end, float alpha)
        {
            return DOTween.To(target, duration, () =>
            {
                Color s = get(), e = end ?? new Color(s.r, s.g, s.b, alpha);
                return f => set(Lerp(s, e, f));
            });
        }

        static Tweener Path(object target, float duration, Func<Vector3> get, Action<Vector3> set, Vector3[] path)
        {
            return DOTween.To(target, duration, () =>
            {
                var pts = new List<Vector3> { get() };
                pts.AddRange(path);
                var len = new float[pts.Count];
                for (int i = 1; i < pts.Count; i++) len[i] = len[i - 1] + Vector3.Distance(pts[i - 1], pts[i]);
                return f =>
                {
                    float d = f * len[len.Length - 1];
                    int i = 1;
                    while (i < len.Length - 1 && len[i] < d) i++;
                    if (len.Length == 1) { set(pts[0]); return; }
                    float seg = len[i] - len[i - 1];
                    set(Lerp(pts[i - 1], pts[i], seg <= 0 ? 1 : (d - len[i - 1]) / seg));
                };
            });
        }

        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration, bool snapping = false)
        { return Vector(t, duration, () => t.position, v => t.position = v, endValue); }

        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration, bool snapping = false)
        { return Vector(t, duration, () => t.localPosition, v => t.localPosition = v, endValue); }

        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration)
        { return Vector(t, duration, () => t.localScale, v => t.localScale = v, endValue); }

        public static Tweener DOScale(this Transform t, float endValue, float duration)
        { return t.DOScale(new Vector3(endValue, endValue, endValue), duration); }

        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration)
        { return Vector(t, duration, () => t.eulerAngles, v => t.eulerAngles = v, endValue); }

        public static Tweener DOPath(this Transform t, Vector3[] path, float duration, PathType pathType = PathType.Linear,
            PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
        { return Path(t, duration, () => t.position, v => t.position = v, path); }

        public static Tweener DOLocalPath(this Transform t, Vector3[] path, float duration, PathType pathType = PathType.Linear,
            PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
        { return Path(t, duration, () => t.localPosition, v => t.localPosition = v, path); }

        public static Tweener DOFade(this Image g, float endValue, float duration)
        { return Colour(g, duration, () => g.color, c => g.color = c, null, endValue); }

        public static Tweener DOFade(this Text g, float endValue, float duration)
        { return Colour(g, duration, () => g.color, c => g.color = c, null, endValue); }

        public static Tweener DOFade(this SpriteRenderer g, float endValue, float duration)
        { return Colour(g, duration, () => g.color, c => g.color = c, null, endValue); }

        public static Tweener DOColor(this Image g, Color endValue, float duration)
        { return Colour(g, duration, () => g.color, c => g.color = c, endValue, 0); }

        public static Tweener DOColor(this Text g, Color endValue, float duration)
        { return Colour(g, duration, () => g.color, c => g.color = c, endValue, 0); }

        public static Tweener DOColor(this SpriteRenderer g, Color endValue, float duration)
        { return Colour(g, duration, () => g.color, c => g.color = c, endValue, 0); }

        public static int DOKill(this Component target, bool complete = false) { return DOTween.Kill(target, complete); }
    }
}
