// Stand-in for UnityEngine.Resources and TextAsset: files under Resources/ next to the assemblies (text, prefab files); sprites and fonts are blank placeholders.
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
        readonly string content;
        public TextAsset() : this("") { }
        public TextAsset(string text) { content = text; }
        public string text => content;
        public byte[] bytes => System.Text.Encoding.UTF8.GetBytes(content);
        public override string ToString() => content;
    }

    public static class Resources
    {
        static readonly Dictionary<(string, Type), Object> cache = new Dictionary<(string, Type), Object>();
        static readonly string[] textExtensions = { ".txt", ".json", ".csv", ".bytes", ".xml" };

        internal static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");
        internal static void ClearCache() => cache.Clear();

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path) => Load(path, typeof(Object));

        /// A path with no file gives null (a Sprite or Font is always a blank placeholder named after its path).
        public static Object Load(string path, Type type)
        {
            if (cache.TryGetValue((path, type), out Object hit) && hit) return hit;
            Object found = null;
            if (type == typeof(Sprite)) found = new Sprite(path);
            else if (type == typeof(Font)) found = new Font(path);
            else if (type == typeof(TextAsset) || type == typeof(Object))
            {
                string file = textExtensions.Select(e => Path.Combine(Root, path + e)).FirstOrDefault(File.Exists);
                if (file != null) found = new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
            }
            if (found == null && (type == typeof(GameObject) || type == typeof(Object) || typeof(Component).IsAssignableFrom(type)))
            {
                string file = Path.Combine(Root, path + ".prefab");
                if (File.Exists(file))
                {
                    GameObject go = PrefabFile.Read(file, path);
                    found = type == typeof(GameObject) || type == typeof(Object) ? go : go.GetComponent(type);
                }
            }
            if (found != null) cache[(path, type)] = found;
            return found;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            T one = Load<T>(path);
            return one == null ? new T[0] : new[] { one };
        }

        public static void UnloadUnusedAssets() { }
    }

    /// Reads a prefab file (DESIGN.md "Prefab files") into a template: not in the scene, no lifecycle.
    static class PrefabFile
    {
        static readonly Regex fieldLine = new Regex(@"^([A-Za-z_][\w\.]*)\.(\w+)\s*(=|->)\s*(.*)$");
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        internal static GameObject Read(string file, string assetPath)
        {
            GameObject root = null;
            var objects = new List<(GameObject go, string[] components)>();
            var fields = new List<(int owner, string component, string field, string op, string value)>();
            foreach (string raw in File.ReadAllLines(file))
            {
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#") || line.StartsWith("//")) continue;
                Match m = fieldLine.Match(line);
                if (m.Success && !line.Contains(':'))
                {
                    fields.Add((objects.Count, m.Groups[1].Value, m.Groups[2].Value, m.Groups[3].Value, m.Groups[4].Value.Trim()));
                    continue;
                }
                int colon = line.IndexOf(':');
                string path = (colon < 0 ? line : line.Substring(0, colon)).Trim().Trim('/');
                string[] comps = colon < 0 ? new string[0] : line.Substring(colon + 1).Split(new[] { ' ', '\t', ',' }, StringSplitOptions.RemoveEmptyEntries);
                GameObject go;
                if (root == null) go = root = new GameObject(path.Split('/').Last(), false);
                else go = Child(root, path, true);
                foreach (string name in comps)
                {
                    Type t = ComponentType(name);
                    if (t == null) Debug.LogError("prefab " + assetPath + ": unknown component " + name);
                    else if (!go.components.Any(c => c.GetType() == t)) go.AddComponent(t);
                }
                objects.Add((go, comps));
            }
            if (root == null) return null;
            foreach (var f in fields) SetField(root, objects, f, assetPath);
            Bind(root);
            return root;
        }

        /// Finds (or creates) the object at a path below the root; a path may start with the root's own name.
        static GameObject Child(GameObject root, string path, bool create)
        {
            string[] parts = path.Split('/');
            int start = parts.Length > 1 && parts[0] == root.name && root.transform.Find(parts[0]) == null ? 1 : 0;
            if (parts.Length == 1 && parts[0] == root.name) return root;
            Transform t = root.transform;
            for (int i = start; i < parts.Length; i++)
            {
                Transform next = t.Find(parts[i]);
                if (next == null)
                {
                    if (!create) return null;
                    next = new GameObject(parts[i], false).transform;
                    next.SetParentQuiet(t, false);
                }
                t = next;
            }
            return t.gameObject;
        }

        internal static Type ComponentType(string name)
        {
            if (types.TryGetValue(name, out Type found)) return found;
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] all;
                try { all = a.GetTypes(); } catch (ReflectionTypeLoadException e) { all = e.Types.Where(x => x != null).ToArray(); }
                found = all.FirstOrDefault(t => typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && (t.FullName == name || t.Name == name));
                if (found != null) break;
            }
            return types[name] = found;
        }

        static void SetField(GameObject root, List<(GameObject go, string[] components)> objects,
            (int owner, string component, string field, string op, string value) f, string assetPath)
        {
            Component comp = null;
            for (int i = f.owner - 1; i >= 0 && comp == null; i--)
                if (objects[i].components.Contains(f.component)) comp = objects[i].go.GetComponent(ComponentType(f.component));
            FieldInfo field = null;
            for (Type t = comp?.GetType(); t != null && field == null; t = t.BaseType)
                field = t.GetField(f.field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
            if (field == null) { Debug.LogError("prefab " + assetPath + ": no field " + f.component + "." + f.field); return; }
            Type ft = field.FieldType;
            bool isList = ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>);
            Type element = ft.IsArray ? ft.GetElementType() : isList ? ft.GetGenericArguments()[0] : null;
            var values = new List<object>();
            if (f.op == "=")
            {
                int n = int.Parse(f.value);
                for (int i = 0; i < n; i++)
                    values.Add(element == null ? null : Blank(comp.gameObject, f.field + "[" + i + "]", element, root));
            }
            else
                foreach (string path in f.value.Split(',').Select(p => p.Trim()))
                {
                    Type want = element ?? ft;
                    Object asset = want == typeof(Sprite) ? Resources.Load<Sprite>(path) : Resources.Load(path, typeof(GameObject));
                    if (asset == null) Debug.LogError("prefab " + assetPath + ": no prefab " + path);
                    values.Add(asset is GameObject g && typeof(Component).IsAssignableFrom(want) ? g.GetComponent(want) : asset);
                }
            if (element == null) { field.SetValue(comp, values.FirstOrDefault()); return; }
            if (isList)
            {
                var list = (System.Collections.IList)Activator.CreateInstance(ft);
                foreach (object v in values) list.Add(v);
                field.SetValue(comp, list);
            }
            else
            {
                Array a = Array.CreateInstance(element, values.Count);
                for (int i = 0; i < values.Count; i++) a.SetValue(values[i], i);
                field.SetValue(comp, a);
            }
        }

        static bool Bindable(Type t) => t == typeof(GameObject) || t == typeof(Sprite) || typeof(Component).IsAssignableFrom(t);

        /// A blank element: a sprite placeholder, or a child object (with a component of the type when it is one).
        static object Blank(GameObject owner, string name, Type type, GameObject root)
        {
            if (type == typeof(Sprite)) return new Sprite(name);
            if (!Bindable(type)) return type.IsValueType ? Activator.CreateInstance(type) : null;
            Transform t = owner.transform.Find(name) ?? FindBelow(root.transform, name);
            if (t == null)
            {
                t = new GameObject(name, false).transform;
                t.SetParentQuiet(owner.transform, false);
            }
            if (type == typeof(GameObject)) return t.gameObject;
            return t.gameObject.GetComponent(type) ?? (type.IsAbstract ? null : t.gameObject.AddComponent(type));
        }

        static Transform FindBelow(Transform t, string name) =>
            t.Tree().Skip(1).FirstOrDefault(x => x.name == name);

        /// Every null public / [SerializeField] field of type GameObject, Transform, a Component or Sprite is bound by name
        /// to a descendant (else anywhere in the prefab, else a new blank child). Fields of the stand-ins' own types bind only when public.
        static void Bind(GameObject root)
        {
            var queue = new Queue<Component>(root.transform.Tree().SelectMany(t => t.gameObject.components));
            while (queue.Count > 0)
            {
                Component c = queue.Dequeue();
                if (c is Transform) continue;
                foreach (FieldInfo f in Clone.SerializedFields(c.GetType()))
                {
                    Type ft = f.FieldType;
                    if (!Bindable(ft) || f.GetValue(c) != null) continue;
                    if (f.DeclaringType.Assembly == typeof(Object).Assembly && !f.IsPublic) continue;
                    if (ft == typeof(Sprite)) { f.SetValue(c, new Sprite(f.Name)); continue; }
                    Transform target = FindBelow(c.transform, f.Name) ?? FindBelow(root.transform, f.Name);
                    if (target == null)
                    {
                        target = new GameObject(f.Name, false).transform;
                        target.SetParentQuiet(c.transform, false);
                    }
                    if (ft == typeof(GameObject)) { f.SetValue(c, target.gameObject); continue; }
                    Component value = target.gameObject.GetComponent(ft);
                    if (value == null && !ft.IsAbstract)
                    {
                        value = target.gameObject.AddComponent(ft);
                        queue.Enqueue(value);
                    }
                    f.SetValue(c, value);
                }
            }
        }

    }
}
