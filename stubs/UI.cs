// Stand-in for UnityEngine.UI (and UnityEngine.Events): components that keep what they are given; Button.onClick and Scrollbar.onValueChanged as events.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveListener(UnityAction call) => listeners.Remove(call);
        public void RemoveAllListeners() => listeners.Clear();
        public void Invoke() { foreach (UnityAction a in listeners.ToArray()) a(); }
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => listeners.Add(call);
        public void RemoveListener(UnityAction<T0> call) => listeners.Remove(call);
        public void RemoveAllListeners() => listeners.Clear();
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> a in listeners.ToArray()) a(arg0); }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        [SerializeField] Color m_Color = Color.white;
        [SerializeField] bool m_RaycastTarget = true;
        public Color color { get => m_Color; set => m_Color = value; }
        public bool raycastTarget { get => m_RaycastTarget; set => m_RaycastTarget = value; }
        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        [SerializeField] string m_Text = "";
        [SerializeField] int m_FontSize = 14;
        [SerializeField] Font m_Font;
        public Font font { get => m_Font; set => m_Font = value; }
        public string text { get => m_Text; set => m_Text = value ?? ""; }
        public int fontSize { get => m_FontSize; set => m_FontSize = value; }
    }

    public class Image : MaskableGraphic
    {
        [SerializeField] Sprite m_Sprite;
        [SerializeField] float m_FillAmount = 1f;
        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
        public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp01(value); }
        public void SetNativeSize() { }
    }

    public class Selectable : Behaviour
    {
        [SerializeField] bool m_Interactable = true;
        public bool interactable { get => m_Interactable; set => m_Interactable = value; }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();
    }

    public class Scrollbar : Selectable
    {
        public class ScrollEvent : UnityEvent<float> { }
        [SerializeField] float m_Value;
        public RectTransform handleRect;
        public ScrollEvent onValueChanged { get; } = new ScrollEvent();

        /// Setting a new value raises onValueChanged, as Unity does.
        public float value
        {
            get => m_Value;
            set
            {
                value = Mathf.Clamp01(value);
                if (m_Value == value) return;
                m_Value = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class Shadow : Behaviour
    {
        [SerializeField] Color m_EffectColor = new Color(0, 0, 0, 0.5f);
        [SerializeField] Vector2 m_EffectDistance = new Vector2(1, -1);
        public Color effectColor { get => m_EffectColor; set => m_EffectColor = value; }
        public Vector2 effectDistance { get => m_EffectDistance; set => m_EffectDistance = value; }
    }

    public class Outline : Shadow { }

    public class GridLayoutGroup : Behaviour
    {
        [SerializeField] Vector2 m_CellSize = new Vector2(100, 100), m_Spacing;
        public Vector2 cellSize { get => m_CellSize; set => m_CellSize = value; }
        public Vector2 spacing { get => m_Spacing; set => m_Spacing = value; }
    }

    public class ScrollRect : Behaviour
    {
        public RectTransform content;
        [SerializeField] Vector2 m_NormalizedPosition;
        public Vector2 normalizedPosition { get => m_NormalizedPosition; set => m_NormalizedPosition = value; }
        public float verticalNormalizedPosition { get => m_NormalizedPosition.y; set => m_NormalizedPosition.y = value; }
        public float horizontalNormalizedPosition { get => m_NormalizedPosition.x; set => m_NormalizedPosition.x = value; }
    }

    public class Mask : Behaviour
    {
        [SerializeField] bool m_ShowMaskGraphic = true;
        public bool showMaskGraphic { get => m_ShowMaskGraphic; set => m_ShowMaskGraphic = value; }
    }

    public class ContentSizeFitter : Behaviour { }
}
