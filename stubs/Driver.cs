// Stand-in for the Unity player loop (a stand-in-only API, not Unity's): fixed simulated frames running the lifecycle
// messages, coroutines, plug-in ticks and deferred destroys; pointer input; reset between runs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Driver
    {
        public const float FrameTime = 0.02f;

        public static event Action Tick;
        public static event Action OnReset;
        /// kind 0 down, 1 move, 2 up; position.
        public static event Action<int, Vector2> Pointer;
        public static bool QuitRequested;

        internal static readonly List<GameObject> sceneObjects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly List<(float due, Object obj)> timedDestroy = new List<(float, Object)>();
        static MonoBehaviour[] mouseTargets = new MonoBehaviour[0];

        public static void Reset(string persistentDataPath)
        {
            foreach (GameObject go in sceneObjects)
            {
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;
            }
            sceneObjects.Clear(); behaviours.Clear(); pendingStart.Clear(); coroutines.Clear();
            pendingDestroy.Clear(); timedDestroy.Clear();
            mouseTargets = new MonoBehaviour[0];
            Resources.ClearCache();
            Time.frameCount = 0;
            Input.Clear();
            Directory.CreateDirectory(persistentDataPath);
            Application.persistentDataPath = Path.GetFullPath(persistentDataPath);
            PlayerPrefs.Load();
            Random.Reset();
            QuitRequested = false;
            OnReset?.Invoke();
        }

        public static void Frame()
        {
            foreach (MonoBehaviour mb in pendingStart.ToArray())
            {
                if (mb.destroyed) { pendingStart.Remove(mb); continue; }
                if (!mb.enabled || !mb.gameObject.activeInHierarchy) continue;
                pendingStart.Remove(mb);
                mb.started = true;
                Call(mb, "Start");
            }
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.started && !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, "Update");
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done) continue;
                if (!c.host || !c.host.gameObject.activeInHierarchy) c.done = true;
                else if (c.Ready()) c.Step();
            }
            coroutines.RemoveAll(c => c.done);
            Raise(Tick);
            Input.EndFrame();
            foreach (var t in timedDestroy.Where(t => t.due <= Time.time + 1e-4f).ToList())
            {
                timedDestroy.Remove(t);
                pendingDestroy.Add(t.obj);
            }
            while (pendingDestroy.Count > 0)
            {
                Object[] now = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (Object o in now) DestroyNow(o);
            }
            sceneObjects.RemoveAll(g => g.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
            Time.frameCount++;
        }

        /// Each handler on its own: an exception is logged, as Unity does, and the others still run.
        static void Raise(Action handlers)
        {
            if (handlers == null) return;
            foreach (Action a in handlers.GetInvocationList())
                try { a(); } catch (Exception e) { Debug.LogException(e); }
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < frames && !QuitRequested; i++) Frame();
        }

        /// A finger above 0 is another touch: it only counts in Input.touchCount and sends its finger events.
        public static void MouseDown(float x, float y, int finger = 0)
        {
            if (finger > 0) Input.Finger(true);
            else
            {
                Input.Press(new Vector3(x, y, 0));
                mouseTargets = PickMouseTargets(x, y);
                foreach (MonoBehaviour mb in mouseTargets) Send(mb, "OnMouseDown", null);
            }
            Raise(() => Pointer?.Invoke(0, new Vector2(x, y)));
        }

        public static void MouseMove(float x, float y, int finger = 0)
        {
            if (finger == 0) Input.Move(new Vector3(x, y, 0));
            Raise(() => Pointer?.Invoke(1, new Vector2(x, y)));
        }

        public static void MouseUp(float x, float y, int finger = 0)
        {
            if (finger == 0)
            {
                Input.Release(new Vector3(x, y, 0));
                foreach (MonoBehaviour mb in mouseTargets) if (mb) Send(mb, "OnMouseUp", null);
                mouseTargets = new MonoBehaviour[0];
            }
            Raise(() => Pointer?.Invoke(2, new Vector2(x, y)));
            if (finger > 0) Input.Finger(false);
        }

        /// The object under the pointer: the nearest active object with an OnMouse* handler whose box
        /// (1 x 1 world units times its scale, centred on its position) holds the point.
        static MonoBehaviour[] PickMouseTargets(float x, float y)
        {
            // Unlike Unity, which sends OnMouseDown and OnMouseUp only to objects whose Collider
            // is hit by a ray from the camera, this needs no collider. Any object with a handler
            // is picked by its scaled box, comparing the pointer's x and y directly with world
            // positions, with no camera and no depth.
            GameObject best = null;
            float bestD = float.MaxValue;
            foreach (GameObject go in AllObjects())
            {
                if (!go.activeInHierarchy || !go.components.OfType<MonoBehaviour>().Any(HasMouseHandler)) continue;
                Vector3 p = go.transform.position, s = go.transform.lossyScale;
                float dx = Math.Abs(x - p.x), dy = Math.Abs(y - p.y);
                if (dx > Math.Abs(s.x) / 2 || dy > Math.Abs(s.y) / 2) continue;
                if (dx + dy < bestD) { bestD = dx + dy; best = go; }
            }
            return best == null ? new MonoBehaviour[0] : best.components.OfType<MonoBehaviour>().Where(b => b.enabled).ToArray();
        }

        static bool HasMouseHandler(MonoBehaviour mb) =>
            Method(mb.GetType(), "OnMouseDown", 0) != null || Method(mb.GetType(), "OnMouseUp", 0) != null;

        /// Every live scene object, roots in creation order, each followed by its descendants.
        public static IEnumerable<GameObject> AllObjects() => Roots().SelectMany(r => r.transform.Tree()).Select(t => t.gameObject).ToList();

        internal static List<GameObject> Roots() => sceneObjects.Where(g => !g.destroyed && g.transform.parentField == null).ToList();

        /// After an activity change under go: Awake on first activation; coroutines stop on deactivation.
        internal static void Refresh(GameObject go, MonoBehaviour only = null)
        {
            var list = only != null ? new List<MonoBehaviour> { only }
                : go.transform.Tree().SelectMany(t => t.gameObject.components.OfType<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour mb in list)
            {
                if (mb.destroyed) continue;
                if (!mb.gameObject.activeInHierarchy) mb.StopAllCoroutines();
                else if (!mb.awoken)
                {
                    mb.awoken = true;
                    pendingStart.Add(mb);
                    Call(mb, "Awake");
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject go)
            {
                go.transform.parentField?.children.Remove(go.transform);
                foreach (Transform t in go.transform.Tree())
                {
                    t.gameObject.destroyed = true;
                    foreach (Component c in t.gameObject.components) c.destroyed = true;
                }
            }
            else if (obj is Transform) Debug.LogError("Destroying the transform component is not permitted.");
            else if (obj is Component c)
            {
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
            else obj.destroyed = true;
        }

        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        /// The most-derived declaration of a method by name (any visibility) with that many parameters (-1: 0 or 1).
        internal static MethodInfo Method(Type type, string name, int parameters)
        {
            if (methods.TryGetValue((type, name, parameters), out MethodInfo found)) return found;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && !m.IsGenericMethodDefinition &&
                        (parameters < 0 ? m.GetParameters().Length <= 1 : m.GetParameters().Length == parameters));
            return methods[(type, name, parameters)] = found;
        }

        /// A lifecycle message; an exception is logged, as Unity does, and the loop goes on.
        internal static void Call(MonoBehaviour mb, string name) => Send(mb, name, null, 0);

        /// A message with an optional argument; false when mb has no such method.
        internal static bool Send(MonoBehaviour mb, string name, object value, int parameters = -1)
        {
            MethodInfo m = Method(mb.GetType(), name, parameters);
            if (m == null) return false;
            try { m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { value }); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            return true;
        }
    }
}
