// Stand-in for UnityEngine.Resources and TextAsset: files under Resources/ next to the assemblies (<path>.txt texts,
// <path>.prefab prefab files); sprites and fonts are blank placeholders. In a prefab file the word `inactive` among an
// object's components makes the object start inactive, as a switched-off object in a Unity prefab.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        internal TextAsset(string text) { this.text = text; }
        public string text { get; }
        public override string ToString() => text;
    }

    public static class Resources
    {
        static readonly Dictionary<(string, Type), Object> cache = new Dictionary<(string, Type), Object>();

        static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");
        internal static void ClearCache() => cache.Clear();

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        /// A path with no file gives null (a Sprite or Font is always a blank placeholder named after its path).
        public static Object Load(string path, Type type)
        {
            if (cache.TryGetValue((path, type), out Object hit) && hit) return hit;
            string file = Path.Combine(Root, path + (type == typeof(GameObject) ? ".prefab" : ".txt"));
            Object found = type == typeof(Sprite) ? new Sprite(path)
                : type == typeof(Font) ? new Font(path)
                : !File.Exists(file) ? null
                : type == typeof(GameObject) ? PrefabFile.Read(file, path)
                : new TextAsset(File.ReadAllText(file));
            if (found != null) cache[(path, type)] = found;
            return found;
        }
    }

    /// Reads a prefab file (see the README's prefab paragraph) into a template: not in the scene, no lifecycle.
    static class PrefabFile
    {
        static readonly Regex fieldLine = new Regex(@"^(\w+)\.(\w+)\s*(=|->)\s*(.*)$");
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        internal static GameObject Read(string file, string assetPath)
        {
            GameObject root = null;
            var objects = new List<(GameObject go, string[] components)>();
            var fields = new List<(int owner, Match m)>();
            foreach (string raw in File.ReadAllLines(file))
            {
                string line = raw.Trim();
                if (line.Length == 0) continue;
                Match m = fieldLine.Match(line);
                if (m.Success)
                {
                    fields.Add((objects.Count, m));
                    continue;
                }
                int colon = line.IndexOf(':');
                string path = colon < 0 ? line : line.Substring(0, colon).Trim();
                string[] comps = colon < 0 ? new string[0] : line.Substring(colon + 1).Split(' ', StringSplitOptions.RemoveEmptyEntries);
                GameObject go = root == null ? root = new GameObject(path, false) : Child(root, path);
                if (comps.Contains("inactive")) go.activeSelfField = false;
                foreach (string name in comps.Where(n => n != "inactive"))
                {
                    Type t = ComponentType(name);
                    if (t == null) Debug.LogError("prefab " + assetPath + ": unknown component " + name);
                    else if (go.GetComponent(t) == null) go.AddComponent(t);
                }
                objects.Add((go, comps));
            }
            if (root == null) return null;
            foreach (var (owner, m) in fields) SetField(root, objects, owner, m, assetPath);
            Bind(root);
            return root;
        }

        /// Finds (or creates) the object at a path below the root.
        static GameObject Child(GameObject root, string path)
        {
            Transform t = root.transform;
            foreach (string part in path.Split('/'))
            {
                Transform next = t.Find(part);
                if (next == null)
                {
                    next = new GameObject(part, false).transform;
                    next.SetParentQuiet(t, false);
                }
                t = next;
            }
            return t.gameObject;
        }

        static Type ComponentType(string name)
        {
            if (types.TryGetValue(name, out Type found)) return found;
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] all;
                try { all = a.GetTypes(); } catch (ReflectionTypeLoadException e) { all = e.Types.Where(x => x != null).ToArray(); }
                found = all.FirstOrDefault(t => typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && t.Name == name);
                if (found != null) break;
            }
            return types[name] = found;
        }

        /// `Component.field = N` (an array of N blank elements) or `Component.field -> prefab/path`, on that component of
        /// the closest object line above (objects[owner - 1] and up) that lists it.
        static void SetField(GameObject root, List<(GameObject go, string[] components)> objects, int owner, Match m, string assetPath)
        {
            string component = m.Groups[1].Value, name = m.Groups[2].Value, value = m.Groups[4].Value.Trim();
            Component comp = null;
            for (int i = owner - 1; i >= 0 && comp == null; i--)
                if (objects[i].components.Contains(component)) comp = objects[i].go.GetComponent(ComponentType(component));
            FieldInfo field = comp == null ? null : Clone.SerializedFields(comp.GetType()).FirstOrDefault(f => f.Name == name);
            if (field == null) { Debug.LogError("prefab " + assetPath + ": no field " + component + "." + name); return; }
            Type ft = field.FieldType;
            if (m.Groups[3].Value == "->")
            {
                var asset = (GameObject)Resources.Load(value, typeof(GameObject));
                if (asset == null) Debug.LogError("prefab " + assetPath + ": no prefab " + value);
                field.SetValue(comp, ft == typeof(GameObject) ? asset : asset?.GetComponent(ft));
                return;
            }
            Array a = Array.CreateInstance(ft.GetElementType(), int.Parse(value));
            for (int i = 0; i < a.Length; i++) a.SetValue(Target(root, comp, name + "[" + i + "]", ft.GetElementType(), null), i);
            field.SetValue(comp, a);
        }

        static bool Bindable(Type t) => t == typeof(GameObject) || t == typeof(Sprite) || typeof(Component).IsAssignableFrom(t);

        /// What a field of that type named so gets: a blank sprite, or the object of that name below owner (else anywhere
        /// in the prefab, else a new blank child of owner), or that object's component of the type (added if absent).
        static object Target(GameObject root, Component owner, string name, Type type, Queue<Component> added)
        {
            if (type == typeof(Sprite)) return new Sprite(name);
            Transform t = FindBelow(owner.transform, name) ?? FindBelow(root.transform, name);
            if (t == null)
            {
                t = new GameObject(name, false).transform;
                t.SetParentQuiet(owner.transform, false);
            }
            if (type == typeof(GameObject)) return t.gameObject;
            Component c = t.gameObject.GetComponent(type);
            if (c == null && !type.IsAbstract)
            {
                c = t.gameObject.AddComponent(type);
                added?.Enqueue(c);
            }
            return c;
        }

        static Transform FindBelow(Transform t, string name) => t.Tree().Skip(1).FirstOrDefault(x => x.name == name);

        /// Every null public / [SerializeField] field of type GameObject, Transform, a Component or Sprite is bound by name
        /// (see Target). Fields of the stand-ins' own types bind only when public.
        static void Bind(GameObject root)
        {
            var queue = new Queue<Component>(root.transform.Tree().SelectMany(t => t.gameObject.components));
            while (queue.Count > 0)
            {
                Component c = queue.Dequeue();
                foreach (FieldInfo f in Clone.SerializedFields(c.GetType()))
                    if (Bindable(f.FieldType) && f.GetValue(c) == null && (f.IsPublic || f.DeclaringType.Assembly != typeof(Object).Assembly))
                        f.SetValue(c, Target(root, c, f.Name, f.FieldType, queue));
            }
        }
    }
}
