// Stand-in for UnityEngine's rendering components as plain holders (nothing is drawn): Sprite, Font, Renderer,
// SpriteRenderer, Animator, ParticleSystem, Canvas, Camera (screen point = world point).
namespace UnityEngine
{
    /// A blank placeholder image named after its path.
    public class Sprite : Object
    {
        internal Sprite(string name) { this.name = name; }
    }

    /// A placeholder font named after its path.
    public class Font : Object
    {
        internal Font(string name) { this.name = name; }
    }

    public class Renderer : Component
    {
        [SerializeField] bool m_Enabled = true;
        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
        public int sortingOrder { get; set; }
    }

    public class SpriteRenderer : Renderer
    {
        [SerializeField] Sprite m_Sprite;
        [SerializeField] Color m_Color = Color.white;
        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
        public Color color { get => m_Color; set => m_Color = value; }
    }

    /// No animation runs here: the parameters the scripts set have nothing to drive.
    public class Animator : Behaviour
    {
        public void SetTrigger(string name) { }
        public void SetInteger(string name, int value) { }
    }

    /// No particles here: Play and the emission switch have nothing to show.
    public class ParticleSystem : Component
    {
        public void Play() { }
        public EmissionModule emission => new EmissionModule();

        public struct EmissionModule
        {
            public bool enabled { get; set; }
        }
    }

    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera }

    public class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; }
        public Camera worldCamera { get; set; }
    }

    public class Camera : Behaviour
    {
        /// Screen point = world point.
        public Vector3 ScreenToWorldPoint(Vector3 p) => p;
    }
}
