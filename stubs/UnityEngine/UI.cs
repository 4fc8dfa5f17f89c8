// Stand-in for Unity's engine: UI (Text, Image, Scrollbar, Button, ScrollRect).
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleRight, LowerLeft, LowerRight }
}

namespace UnityEngine.UI
{
    public class Text : UIBehaviour
    {
        public string text { get; set; } = "";
        public TextAnchor alignment { get; set; }
    }

    public class Image : UIBehaviour
    {
        public Color color { get; set; } = Color.white;
        public Sprite sprite { get; set; }
        public float fillAmount { get; set; } = 1;
        public int fillOrigin { get; set; }
    }

    public class Scrollbar : UIBehaviour
    {
        public bool interactable { get; set; } = true;
        public float value { get; set; }
    }

    public class Button : UIBehaviour
    {
        public UnityEvent onClick { get; } = new UnityEvent();
    }

    /// <summary>
    /// Horizontal scrolling. A drag follows the pointer from OnBeginDrag (as Unity's does, so the same event may come
    /// twice): horizontalNormalizedPosition moves by -(pointer x moved) / (content width - viewport width), clamped to
    /// 0..1. velocity (content units a second) follows the drag; after it, inertia moves on and slows by decelerationRate;
    /// without inertia it stops.
    /// The viewport is the ScrollRect's own RectTransform.
    /// </summary>
    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public RectTransform content;
        public bool inertia = true;
        public float decelerationRate = 0.135f;
        public Vector2 velocity { get; set; }
        public float horizontalNormalizedPosition { get; set; }
        bool dragging;
        float startPosition, startX, lastPosition;

        float Scrollable => content.rect.width - ((RectTransform)transform).rect.width;

        public void OnBeginDrag(PointerEventData eventData)
        {
            dragging = true;
            velocity = Vector2.zero;
            startPosition = lastPosition = horizontalNormalizedPosition;
            startX = eventData.position.x;
        }

        public void OnDrag(PointerEventData eventData)
        {
            if (dragging && Scrollable > 0) horizontalNormalizedPosition = Mathf.Clamp01(startPosition - (eventData.position.x - startX) / Scrollable);
        }

        public void OnEndDrag(PointerEventData eventData) => dragging = false;

        internal override void EngineUpdate()
        {
            if (!content) return;
            float dt = Time.unscaledDeltaTime, width = Scrollable;
            if (dragging) velocity = new Vector2((lastPosition - horizontalNormalizedPosition) * width / dt, 0);
            else if (!inertia) velocity = Vector2.zero;
            else if (velocity.x != 0 && width > 0)
            {
                velocity = velocity * (float)Math.Pow(decelerationRate, dt);
                if (Math.Abs(velocity.x) < 1) velocity = Vector2.zero;
                float position = horizontalNormalizedPosition - velocity.x * dt / width;
                horizontalNormalizedPosition = Mathf.Clamp01(position);
                if (position != horizontalNormalizedPosition) velocity = Vector2.zero;
            }
            lastPosition = horizontalNormalizedPosition;
        }
    }
}
