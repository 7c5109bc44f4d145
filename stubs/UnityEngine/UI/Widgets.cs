// Stand-in for the Unity engine (UnityEngine.UI): Text, Image, RawImage, Selectable, Button, Slider, Toggle, ScrollRect, written for this project.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        public string text = "";
    }

    public class Image : MaskableGraphic
    {
        Sprite m_Sprite;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; SetVerticesDirty(); }
        }
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture;
    }

    [RequireComponent(typeof(RectTransform))]
    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        // A click (EventSystem.Click) presses the button when it is active and interactable.
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (isActiveAndEnabled && interactable)
            {
                onClick.Invoke();
            }
        }
    }

    public class Slider : Selectable
    {
        public float minValue = 0f;
        public float maxValue = 1f;
        float m_Value;

        // Kept within minValue..maxValue.
        public float value
        {
            get { return m_Value; }
            set { m_Value = value < minValue ? minValue : value > maxValue ? maxValue : value; }
        }
    }

    public class Toggle : Selectable
    {
        public bool isOn;
    }

    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour
    {
        public RectTransform content;
        public RectTransform viewport;

        // 0 shows the content's left edge, 1 its right edge: the content (pivot and anchor at the
        // left) moves by the part of its width that the view (viewport, else this rect) cannot show.
        public float horizontalNormalizedPosition
        {
            get
            {
                float hidden = content.sizeDelta.x - ViewWidth();
                return hidden <= 0f ? 0f : -content.anchoredPosition.x / hidden;
            }
            set
            {
                float hidden = Mathf.Max(0f, content.sizeDelta.x - ViewWidth());
                content.anchoredPosition = new Vector2(-hidden * value, content.anchoredPosition.y);
            }
        }

        float ViewWidth()
        {
            RectTransform view = viewport != null ? viewport : transform as RectTransform;
            return view != null ? view.sizeDelta.x : 0f;
        }
    }
}
