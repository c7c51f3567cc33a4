// Stand-in for UnityEngine's rendering components as plain holders: Sprite, Renderer, SpriteRenderer, Animator (records parameters), ParticleSystem, Canvas, Camera (screen point = world point).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// A blank placeholder image named after its path.
    public class Sprite : Object
    {
        public Sprite() { }
        internal Sprite(string name) { this.name = name; }
    }

    /// A placeholder font named after its path.
    public class Font : Object
    {
        public Font() { }
        internal Font(string name) { this.name = name; }
    }

    public class Renderer : Component
    {
        [SerializeField] bool m_Enabled = true;
        [SerializeField] int m_SortingOrder;
        [SerializeField] string m_SortingLayerName = "Default";
        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
        public int sortingOrder { get => m_SortingOrder; set => m_SortingOrder = value; }
        public string sortingLayerName { get => m_SortingLayerName; set => m_SortingLayerName = value; }
    }

    public class SpriteRenderer : Renderer
    {
        [SerializeField] Sprite m_Sprite;
        [SerializeField] Color m_Color = Color.white;
        [SerializeField] bool m_FlipX, m_FlipY;
        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
        public Color color { get => m_Color; set => m_Color = value; }
        public bool flipX { get => m_FlipX; set => m_FlipX = value; }
        public bool flipY { get => m_FlipY; set => m_FlipY = value; }
    }

    /// Records the parameters it is given; a trigger reads as a bool until reset.
    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public void SetTrigger(string name) => parameters[name] = true;
        public void ResetTrigger(string name) => parameters.Remove(name);
        public void SetInteger(string name, int value) => parameters[name] = value;
        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public int GetInteger(string name) => parameters.TryGetValue(name, out object v) && v is int i ? i : 0;
        public bool GetBool(string name) => parameters.TryGetValue(name, out object v) && v is bool b && b;
        public float GetFloat(string name) => parameters.TryGetValue(name, out object v) && v is float f ? f : 0f;
        public void Play(string stateName) => parameters["state:" + stateName] = true;
    }

    public class ParticleSystem : Component
    {
        [SerializeField] bool m_EmissionEnabled = true;
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public void Clear() { }
        public EmissionModule emission => new EmissionModule(this);

        /// A view of its system: setting enabled on a copy changes the system.
        public struct EmissionModule
        {
            readonly ParticleSystem system;
            internal EmissionModule(ParticleSystem system) { this.system = system; }
            public bool enabled { get => system.m_EmissionEnabled; set => system.m_EmissionEnabled = value; }
        }
    }

    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

    public class Canvas : Behaviour
    {
        [SerializeField] RenderMode m_RenderMode;
        [SerializeField] Camera m_Camera;
        [SerializeField] int m_SortingOrder;
        public RenderMode renderMode { get => m_RenderMode; set => m_RenderMode = value; }
        public Camera worldCamera { get => m_Camera; set => m_Camera = value; }
        public int sortingOrder { get => m_SortingOrder; set => m_SortingOrder = value; }
    }

    /// Screen point = world point.
    public class Camera : Behaviour
    {
        internal static Camera mainCamera;
        [SerializeField] float m_OrthographicSize = 5f;
        public float orthographicSize { get => m_OrthographicSize; set => m_OrthographicSize = value; }

        /// The first enabled camera in the scene, else one kept outside the scene.
        public static Camera main
        {
            get
            {
                Camera c = Driver.AllObjects().Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).FirstOrDefault(x => x && x.enabled);
                if (c) return c;
                if (!mainCamera) mainCamera = new GameObject("Main Camera", false).AddComponent<Camera>();
                return mainCamera;
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 p) => p;
        public Vector3 WorldToScreenPoint(Vector3 p) => p;
    }
}
