// Stand-in for UnityEngine.UI: components that keep what they are given (nothing is drawn or laid out).
namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        [SerializeField] Color m_Color = Color.white;
        public Color color { get => m_Color; set => m_Color = value; }
    }

    public class Text : Graphic
    {
        [SerializeField] string m_Text = "";
        [SerializeField] int m_FontSize = 14;
        [SerializeField] Font m_Font;
        public Font font { get => m_Font; set => m_Font = value; }
        public string text { get => m_Text; set => m_Text = value ?? ""; }
        public int fontSize { get => m_FontSize; set => m_FontSize = value; }
    }

    public class Image : Graphic
    {
        [SerializeField] Sprite m_Sprite;
        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
        /// <summary>
        /// SetNativeSize does nothing here, unlike Unity, where it resizes the RectTransform to the
        /// sprite's pixel size.
        /// </summary>
        public void SetNativeSize() { }
    }

    public class Button : Behaviour { }

    public class Scrollbar : Behaviour
    {
        [SerializeField] float m_Value;
        public RectTransform handleRect;
        public float value { get => m_Value; set => m_Value = value; }
    }

    public class Shadow : Behaviour
    {
        [SerializeField] Color m_EffectColor = new Color(0, 0, 0, 0.5f);
        [SerializeField] Vector2 m_EffectDistance = new Vector2(1, -1);
        public Color effectColor { get => m_EffectColor; set => m_EffectColor = value; }
        public Vector2 effectDistance { get => m_EffectDistance; set => m_EffectDistance = value; }
    }

    public class GridLayoutGroup : Behaviour { }

    public class ScrollRect : Behaviour { }

    public class Mask : Behaviour { }

    public class ContentSizeFitter : Behaviour { }
}
