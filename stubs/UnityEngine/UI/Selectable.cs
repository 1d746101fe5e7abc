// Stand-in for Unity UI (UnityEngine.UI).
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public struct ColorBlock
    {
        public Color normalColor, highlightedColor, pressedColor, selectedColor;
    }

    public class Selectable : UIBehaviour
    {
        public ColorBlock colors = new ColorBlock
        {
            normalColor = Color.white,
            highlightedColor = new Color(0.96f, 0.96f, 0.96f),
            pressedColor = new Color(0.78f, 0.78f, 0.78f),
            selectedColor = new Color(0.96f, 0.96f, 0.96f),
        };
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        /// <summary>
        /// There is no pointer click handler here, so clicks never invoke onClick, whereas Unity's
        /// Button invokes it on a left click.
        /// </summary>
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Slider : Selectable
    {
        public float minValue = 0, maxValue = 1;
        [SerializeField] float m_Value;
        public float value { get => m_Value; set => m_Value = Mathf.Clamp(value, minValue, maxValue); }
    }

    public class Scrollbar : Selectable { }

    // Drag and scroll move the view over the rect's own height: dragging up by the rect's height, or
    // scrolling down by it at sensitivity 1, goes from the top (1) to the bottom (0).
    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IScrollHandler
    {
        public float scrollSensitivity = 1;
        [SerializeField] float m_VerticalNormalizedPosition = 1;
        bool dragging;

        public float verticalNormalizedPosition
        {
            get => m_VerticalNormalizedPosition;
            set => m_VerticalNormalizedPosition = Mathf.Clamp01(value);
        }

        float height => transform is RectTransform rt ? Mathf.Max(1, rt.rect.height) : 1;

        public virtual void OnBeginDrag(PointerEventData eventData) { dragging = eventData.button == PointerEventData.InputButton.Left; }
        public virtual void OnDrag(PointerEventData eventData) { if (dragging) verticalNormalizedPosition -= eventData.delta.y / height; }
        public virtual void OnEndDrag(PointerEventData eventData) { dragging = false; }
        /// <summary>
        /// The position clamps to 0..1 at once, with none of the elastic overshoot or inertia that
        /// Unity's ScrollRect has by default.
        /// </summary>
        public virtual void OnScroll(PointerEventData data) { verticalNormalizedPosition += data.scrollDelta.y * scrollSensitivity / height; }
    }
}
