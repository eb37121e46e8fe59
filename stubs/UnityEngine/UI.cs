// Stand-in for the Unity engine's UI and event system: texts, images and buttons keep what the
// scripts set, and ExecuteEvents reaches the handlers on a target object. EventTrigger here is a
// simplified one that only forwards pointer enter.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void Invoke() { foreach (UnityAction call in listeners.ToArray()) call(); }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;
    using UnityEngine.EventSystems;

    public class Text : MonoBehaviour
    {
        public string text = string.Empty;
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite;
    }

    /// <summary>Highlighted from pointer enter until pointer exit; a pointer click or submit clicks it.</summary>
    public class Button : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler, ISubmitHandler
    {
        public UnityEvent onClick = new UnityEvent();
        public bool highlighted;
        public void OnPointerEnter(PointerEventData eventData) { highlighted = true; }
        public void OnPointerExit(PointerEventData eventData) { highlighted = false; }
        public void OnPointerClick(PointerEventData eventData) { onClick.Invoke(); }
        public void OnSubmit(BaseEventData eventData) { onClick.Invoke(); }
    }
}

namespace UnityEngine.EventSystems
{
    using UnityEngine.Events;

    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current;
    }

    public class BaseEventData
    {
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
    public interface ISubmitHandler : IEventSystemHandler { void OnSubmit(BaseEventData eventData); }

    public static class ExecuteEvents
    {
        public delegate void EventFunction<T>(T handler, BaseEventData eventData);

        public static readonly EventFunction<IPointerEnterHandler> pointerEnterHandler = (h, d) => h.OnPointerEnter((PointerEventData)d);
        public static readonly EventFunction<IPointerExitHandler> pointerExitHandler = (h, d) => h.OnPointerExit((PointerEventData)d);
        public static readonly EventFunction<IPointerClickHandler> pointerClickHandler = (h, d) => h.OnPointerClick((PointerEventData)d);
        public static readonly EventFunction<ISubmitHandler> submitHandler = (h, d) => h.OnSubmit(d);

        /// <summary>Calls the function on every handler of that kind on the target.</summary>
        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            bool handled = false;
            foreach (Component c in target.components.ToArray())
                if (c is T handler && (!(c is Behaviour) || ((Behaviour)c).enabled)) { functor(handler, eventData); handled = true; }
            return handled;
        }
    }

    /// <summary>Simplified: invokes pointerEnter when the pointer enters its object.</summary>
    public class EventTrigger : MonoBehaviour, IPointerEnterHandler
    {
        public UnityEvent pointerEnter = new UnityEvent();
        public void OnPointerEnter(PointerEventData eventData) { pointerEnter.Invoke(); }
    }
}
