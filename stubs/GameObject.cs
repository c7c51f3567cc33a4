// Stand-in for UnityEngine.GameObject, Component and Behaviour: the object hierarchy, activity, components, SendMessage.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfField = true;
        internal bool inScene;
        internal bool keep;

        public GameObject(string name) : this(name, true) { }
        internal GameObject(string name, bool scene)
        {
            this.name = name;
            // Every object gets a RectTransform here, even one made outside UI code, unlike Unity,
            // where new GameObject gets a plain Transform.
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
        public bool activeSelf => activeSelfField;
        [Obsolete] public bool active => activeInHierarchy;
        public bool activeInHierarchy => inScene && !destroyed && activeSelfField && (transform.parentField == null || transform.parentField.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (activeSelfField == value) return;
            activeSelfField = value;
            Driver.Refresh(this);
        }

        /// The scripts look up objects by name only (no "a/b" paths).
        public static GameObject Find(string name) => Driver.AllObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);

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
        public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();

        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) =>
            transform.Tree().Where(t => includeInactive || t.gameObject.activeInHierarchy).SelectMany(t => t.gameObject.GetComponents<T>()).ToArray();

        public void SendMessage(string methodName, object value)
        {
            bool found = false;
            foreach (Component c in components.ToList())
                if (c is MonoBehaviour mb && !mb.destroyed) found |= Driver.Send(mb, methodName, value);
            if (!found) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }

    public class Component : Object
    {
        internal GameObject gameObjectField;

        public GameObject gameObject => gameObjectField;
        public Transform transform => gameObjectField.transform;
        public override string name { get => gameObjectField.name; set => gameObjectField.name = value; }

        public T GetComponent<T>() => gameObjectField.GetComponent<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => gameObjectField.GetComponentInChildren<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;

        /// <summary>
        /// Setting enabled only stores the flag here, unlike Unity, which also calls OnEnable or
        /// OnDisable on an active object.
        /// </summary>
        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
    }
}
