// Stand-in for UnityEngine.Object: names, Unity's null for destroyed objects, Instantiate (deep clone), Destroy, DontDestroyOnLoad.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    public class Object
    {
        string objectName = "";
        internal bool destroyed;

        public virtual string name { get => objectName; set => objectName = value; }
        public override string ToString() => name + " (" + GetType().FullName + ")";
        public override int GetHashCode() => base.GetHashCode();
        public override bool Equals(object other) => ReferenceEquals(this, other) || (other == null && destroyed);

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static implicit operator bool(Object o) => !IsNull(o);
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);

        public static T Instantiate<T>(T original) where T : Object => (T)Clone.Make(original);

        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            if (t <= 0f) Driver.pendingDestroy.Add(obj);
            else Driver.timedDestroy.Add((Time.time + t, obj));
        }

        /// The scripts keep root objects only.
        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).keep = true;

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var list = new List<T>();
            foreach (GameObject go in Driver.AllObjects())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components) if (c is T tc && !(c is Behaviour b && !b.enabled)) list.Add(tc);
            }
            return list.ToArray();
        }
    }

    /// Instantiate: clones a hierarchy with its components, re-pointing references inside the clone.
    static class Clone
    {
        internal static Object Make(Object original)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            // Only a GameObject or a Component can be cloned here: any other Object leaves root
            // null and the following steps throw, while Unity's Instantiate also copies assets
            // such as ScriptableObjects.
            GameObject root = original as GameObject ?? (original as Component)?.gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject rootCopy = CopyTree(root, map);
            rootCopy.name = root.name + "(Clone)";
            foreach (var pair in map)
                if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map, 0);
            if (root.transform.parent != null && root.inScene) rootCopy.transform.position = root.transform.position;
            foreach (Transform t in rootCopy.transform.Tree()) t.gameObject.EnterScene();
            Driver.Refresh(rootCopy);
            return map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name, false);
            go.activeSelfField = src.activeSelfField;
            map[src] = go;
            map[src.transform] = go.transform;
            foreach (Component c in src.components)
            {
                if (c is Transform) continue;
                Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.gameObjectField = go;
                go.components.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in src.transform.children)
            {
                GameObject cg = CopyTree(child.gameObject, map);
                cg.transform.parentField = go.transform;
                go.transform.children.Add(cg.transform);
            }
            return go;
        }

        /// Fields Unity serializes: public (not readonly, not [NonSerialized]) or [SerializeField].
        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic && !f.IsInitOnly && !f.IsNotSerialized) || f.IsDefined(typeof(SerializeField), false))
                        yield return f;
        }

        static readonly object Skip = new object();

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo f in SerializedFields(src.GetType()))
            {
                object v = Remap(f.GetValue(src), map, depth);
                if (v != Skip) f.SetValue(dst, v);
            }
        }

        static object Remap(object v, Dictionary<Object, Object> map, int depth)
        {
            // A null field stays null in the clone here, while Unity's serializer fills a null
            // field of a plain serializable class, or a null array or List, with a new empty one.
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
            Type t = v.GetType();
            if (t.IsValueType || v is string) return v;
            if (typeof(Delegate).IsAssignableFrom(t) || depth > 7) return Skip;
            if (v is Array a)
            {
                if (a.Rank != 1) return Skip;
                Array na = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                {
                    object e = Remap(a.GetValue(i), map, depth + 1);
                    if (e != Skip) na.SetValue(e, i);
                }
                return na;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList nl = (IList)Activator.CreateInstance(t);
                foreach (object e in (IList)v)
                {
                    object r = Remap(e, map, depth + 1);
                    nl.Add(r == Skip ? null : r);
                }
                return nl;
            }
            if (t.IsSerializable && !(v is IEnumerable))
            {
                object copy = Activator.CreateInstance(t, true);
                CopyFields(v, copy, map, depth + 1);
                return copy;
            }
            return Skip;
        }
    }
}
