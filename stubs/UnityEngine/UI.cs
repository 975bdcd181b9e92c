// Stand-in for the Unity engine: UnityEngine.Events (UnityAction, UnityEvent), UnityEngine.EventSystems
// (EventSystem, event data, pointer handlers) and UnityEngine.UI (Text, Image, Button, Toggle, Slider,
// InputField, Selectable, Shadow). They keep their state; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        internal List<Delegate> calls = new List<Delegate>();

        public void RemoveAllListeners() { calls.Clear(); }

        // For Instantiate: listeners on objects inside the copied tree are re-pointed into the copy.
        internal UnityEventBase Copy(Func<object, object> map)
        {
            var e = (UnityEventBase)MemberwiseClone();
            e.calls = calls.Select(d => d.Target is Object && !ReferenceEquals(map(d.Target), d.Target)
                ? Delegate.CreateDelegate(d.GetType(), map(d.Target), d.Method) : d).ToList();
            return e;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { calls.Add(call); }
        public void Invoke() { foreach (UnityAction call in calls.ToArray()) call(); }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { calls.Add(call); }
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> call in calls.ToArray()) call(arg0); }
    }
}

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour { }

    public class BaseEventData
    {
        /// <summary>
        /// The event system argument is dropped here; Unity keeps it on the event data.
        /// </summary>
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }

    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }

    // The last EventSystem enabled is `current`; it keeps the selected object.
    public class EventSystem : UIBehaviour
    {
        [NonSerialized] GameObject selected;

        public static EventSystem current { get; set; }
        public GameObject currentSelectedGameObject { get { return selected; } }
        /// <summary>
        /// This stub only stores the object; Unity's EventSystem also sends deselect and select
        /// events to the old and the new selection.
        /// </summary>
        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer) { this.selected = selected; }

        internal override void OnRunning(bool on)
        {
            if (on) current = this;
            else if (ReferenceEquals(current, this)) current = null;
        }
    }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        public Color color { get; set; } = new Color(1, 1, 1, 1);
        public RectTransform rectTransform { get { return (RectTransform)transform; } }
    }

    public class Text : Graphic
    {
        string value = "";
        public string text { get { return value; } set { this.value = value ?? ""; } }
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
    }

    public struct SpriteState
    {
        public Sprite highlightedSprite { get; set; }
        public Sprite pressedSprite { get; set; }
    }

    public class Selectable : UIBehaviour
    {
        // Explicit navigation, as the Inspector sets it.
        public Selectable selectOnDown;
        public bool interactable { get; set; } = true;
        public SpriteState spriteState { get; set; }

        public Selectable FindSelectableOnDown() { return selectOnDown; }
        public void Select()
        {
            if (EventSystem.current) EventSystem.current.SetSelectedGameObject(gameObject, new BaseEventData(EventSystem.current));
        }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }
        bool on;
        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();
        public bool isOn
        {
            get { return on; }
            set { if (on == value) return; on = value; onValueChanged.Invoke(value); }
        }
    }

    public class Slider : Selectable
    {
        float v;
        /// <summary>
        /// This stub clamps to a fixed 0 to 1 and raises no event; Unity clamps to minValue and
        /// maxValue and invokes onValueChanged.
        /// </summary>
        public float value { get { return v; } set { v = Mathf.Clamp(value, 0f, 1f); } }
    }

    public class InputField : Selectable, IPointerClickHandler
    {
        string value = "";
        public string text { get { return value; } set { this.value = value ?? ""; } }
        /// <summary>
        /// Empty in this stub; in Unity this starts text editing on the field.
        /// </summary>
        public void ActivateInputField() { }
        public void OnPointerClick(PointerEventData eventData) { ActivateInputField(); }
    }

    public class Shadow : Component
    {
        public Color effectColor { get; set; }
    }
}
