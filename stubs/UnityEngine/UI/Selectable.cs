// Stand-in for Unity UI's controls and ScrollRect (UnityEngine is not on this machine): they keep values and raise their events.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : Behaviour
    {
        public bool interactable = true;
        public Image image;
    }

    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        public ToggleEvent onValueChanged = new ToggleEvent();
        bool on = true;

        // Setting a new value raises onValueChanged, as in Unity.
        public bool isOn
        {
            get { return on; }
            set
            {
                if (on == value)
                    return;
                on = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class Slider : Selectable
    {
    }

    public class Scrollbar : Selectable
    {
        public float size = 0.2f;
        public float value;
    }

    public class InputField : Selectable
    {
        public string text = "";
    }

    // Keeps its position and velocity; there is no content to move, so drags change nothing.
    public class ScrollRect : Behaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IScrollHandler
    {
        public Vector2 normalizedPosition;
        public Vector2 velocity;
        // The content moves with a drag and glides by its velocity, slowing as Unity's does.
        public RectTransform content;
        public bool horizontal = true, vertical = true;
        public float decelerationRate = 0.135f;

        public void StopMovement() { velocity = Vector2.zero; }

        void Move(Vector2 d)
        {
            if (content != null)
                content.anchoredPosition += new Vector2(horizontal ? d.x : 0f, vertical ? d.y : 0f);
        }

        void LateUpdate()
        {
            if (velocity.x == 0f && velocity.y == 0f)
                return;
            Move(velocity * Time.deltaTime);
            velocity *= (float)System.Math.Pow(decelerationRate, Time.deltaTime);
            if (velocity.magnitude < 1f)
                velocity = Vector2.zero;
        }

        public virtual void OnBeginDrag(PointerEventData eventData) { }
        public virtual void OnDrag(PointerEventData eventData)
        {
            if (enabled)
                Move(eventData.delta);
        }
        public virtual void OnEndDrag(PointerEventData eventData) { }
        public virtual void OnScroll(PointerEventData data) { }
    }
}
