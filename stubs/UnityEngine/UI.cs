// Stand-in for the Unity engine (UnityEngine.UI); not Unity's code. Components keep their values and raise
// their events as Unity's do; nothing is drawn or laid out.
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        public Color color { get; set; } = Color.white;
        public bool raycastTarget { get; set; } = true;
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        string m_text = "";
        public Text() { color = new Color(50 / 255f, 50 / 255f, 50 / 255f); }
        public string text { get { return m_text; } set { m_text = value ?? ""; } }
    }

    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        float m_fill = 1f;
        public Sprite sprite { get; set; }
        public Type type { get; set; }
        public float fillAmount { get { return m_fill; } set { m_fill = Mathf.Clamp01(value); } }
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture { get; set; }
    }

    public struct ColorBlock
    {
        public Color normalColor { get; set; }
    }

    [RequireComponent(typeof(RectTransform))]
    public class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;
        public ColorBlock colors { get; set; } = new ColorBlock { normalColor = Color.white };
        internal bool Pressable { get { return isActiveAndEnabled && interactable; } }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();
        public virtual void OnPointerClick(PointerEventData eventData) { if (Pressable) onClick.Invoke(); }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        public class ToggleEvent : UnityEvent<bool> { }
        bool m_isOn;
        public ToggleEvent onValueChanged { get; } = new ToggleEvent();
        public ToggleGroup group { get; set; }
        /// <summary>Raises onValueChanged on a change; in a group, turning on turns the others off.</summary>
        public bool isOn
        {
            get { return m_isOn; }
            set
            {
                if (!value && group != null && !group.allowSwitchOff && isActiveAndEnabled && !group.Members().Any(t => t != this && t.m_isOn)) value = true;
                if (m_isOn == value) return;
                m_isOn = value;
                if (value && group != null && isActiveAndEnabled)
                    foreach (var t in group.Members()) if (t != this) t.isOn = false;
                onValueChanged.Invoke(value);
            }
        }
        public virtual void OnPointerClick(PointerEventData eventData) { if (Pressable) isOn = !isOn; }
    }

    public class ToggleGroup : UIBehaviour
    {
        public bool allowSwitchOff { get; set; }
        internal Toggle[] Members() { return FindObjectsOfType<Toggle>().Where(t => t.group == this).ToArray(); }
    }

    public class InputField : Selectable
    {
        public enum ContentType { Standard, Autocorrected, IntegerNumber, DecimalNumber, Alphanumeric, Name, EmailAddress, Password, Pin, Custom }
        public class OnChangeEvent : UnityEvent<string> { }
        public class SubmitEvent : UnityEvent<string> { }
        string m_text = "";
        public OnChangeEvent onValueChanged { get; } = new OnChangeEvent();
        public SubmitEvent onEndEdit { get; } = new SubmitEvent();
        /// <summary>
        /// Kept but never applied: text takes any characters here, while Unity's InputField
        /// validates text against its content type.
        /// </summary>
        public ContentType contentType { get; set; }
        /// <summary>Raises onValueChanged on a change.</summary>
        public string text
        {
            get { return m_text; }
            set
            {
                value = value ?? "";
                if (m_text == value) return;
                m_text = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }
        float m_value;
        public SliderEvent onValueChanged { get; } = new SliderEvent();
        public float minValue { get; set; }
        public float maxValue { get; set; } = 1f;
        /// <summary>Clamped to [minValue, maxValue]; raises onValueChanged on a change.</summary>
        public float value
        {
            get { return m_value; }
            set
            {
                value = Mathf.Clamp(value, minValue, maxValue);
                if (m_value == value) return;
                m_value = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour { }

    [RequireComponent(typeof(RectTransform))]
    public abstract class LayoutGroup : UIBehaviour { }
    public class HorizontalLayoutGroup : LayoutGroup { }
    public class GridLayoutGroup : LayoutGroup
    {
        public Vector2 cellSize { get; set; } = new Vector2(100, 100);
        public Vector2 spacing { get; set; }
    }

    [RequireComponent(typeof(RectTransform))]
    public class LayoutElement : UIBehaviour
    {
        public float preferredWidth { get; set; } = -1;
        public float preferredHeight { get; set; } = -1;
    }

    [RequireComponent(typeof(RectTransform))]
    public class CanvasScaler : UIBehaviour
    {
        public Vector2 referenceResolution { get; set; } = new Vector2(800, 600);
        public float matchWidthOrHeight { get; set; }
    }
}
