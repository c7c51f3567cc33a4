// Stand-in for UnityEngine.GameObject, Component and Behaviour: the object hierarchy, activity, components, SendMessage.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfField = true;
        internal bool inScene;
        internal bool keep;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, true) { }
        public GameObject(string name, params Type[] components) : this(name, true)
        {
            foreach (Type t in components) AddComponent(t);
        }
        internal GameObject(string name, bool scene)
        {
            this.name = name;
            var t = new RectTransform();
            t.gameObjectField = this;
            components.Add(t);
            if (scene) EnterScene();
        }

        internal void EnterScene()
        {
            if (inScene) return;
            inScene = true;
            Driver.sceneObjects.Add(this);
            foreach (Component c in components) if (c is MonoBehaviour mb) Driver.behaviours.Add(mb);
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool activeSelf => activeSelfField;
        public bool activeInHierarchy => inScene && !destroyed && activeSelfField && (transform.parentField == null || transform.parentField.gameObject.activeInHierarchy);
        [Obsolete] public bool active { get => activeInHierarchy; set => SetActive(value); }

        public void SetActive(bool value)
        {
            if (activeSelfField == value) return;
            activeSelfField = value;
            Driver.Refresh(this);
        }

        public static GameObject Find(string name)
        {
            if (name.Contains('/'))
            {
                string[] parts = name.TrimStart('/').Split('/', 2);
                foreach (GameObject root in Driver.Roots())
                    if (root.name == parts[0] && root.activeInHierarchy)
                    {
                        Transform t = root.transform.Find(parts[1]);
                        if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                    }
                return null;
            }
            return Driver.AllObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type)) return transform;
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObjectField = this;
            components.Add(c);
            if (inScene && c is MonoBehaviour mb) { Driver.behaviours.Add(mb); Driver.Refresh(this, mb); }
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) => components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
        public Component GetComponent(string type) => components.FirstOrDefault(c => !c.destroyed && c.GetType().Name == type);
        public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();

        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) =>
            transform.Tree().Where(t => includeInactive || (inScene ? t.gameObject.activeInHierarchy : ActiveBelow(t)))
                .SelectMany(t => t.gameObject.GetComponents<T>()).ToArray();
        bool ActiveBelow(Transform t)
        {
            for (; t != null; t = t == transform ? null : t.parentField) if (!t.gameObject.activeSelfField) return false;
            return true;
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parentField)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null && !(c is Object o && !o)) return c;
            }
            return default(T);
        }

        public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool found = false;
            foreach (Component c in components.ToList())
                if (c is MonoBehaviour mb && !mb.destroyed) found |= Driver.Send(mb, methodName, value);
            if (!found && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }

    public class Component : Object
    {
        internal GameObject gameObjectField;

        public GameObject gameObject => gameObjectField;
        public Transform transform => gameObjectField.transform;
        public override string name { get => gameObjectField.name; set => gameObjectField.name = value; }
        public string tag { get => gameObjectField.tag; set => gameObjectField.tag = value; }

        public T GetComponent<T>() => gameObjectField.GetComponent<T>();
        public Component GetComponent(Type type) => gameObjectField.GetComponent(type);
        public T[] GetComponents<T>() => gameObjectField.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => gameObjectField.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObjectField.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => gameObjectField.GetComponentInParent<T>();
        public void SendMessage(string methodName) => gameObjectField.SendMessage(methodName);
        public void SendMessage(string methodName, object value) => gameObjectField.SendMessage(methodName, value);
        public void SendMessage(string methodName, object value, SendMessageOptions options) => gameObjectField.SendMessage(methodName, value, options);
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;

        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (this is MonoBehaviour mb && gameObjectField != null) Driver.Refresh(gameObjectField, mb);
            }
        }
        public bool isActiveAndEnabled => m_Enabled && gameObjectField.activeInHierarchy;
    }
}
