// Stand-in for the Unity engine (UnityEngine.EventSystems); not Unity's code. Pointer events come from
// the host player; a raycast finds the object it last pointed at and that object's parents.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    public abstract class UIBehaviour : MonoBehaviour { }

    public class BaseEventData
    {
        /// <summary>
        /// The event system argument is ignored in this stub, unlike Unity's BaseEventData, which
        /// keeps it as the source of the event's module and selection.
        /// </summary>
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        GameObject m_press;
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        /// <summary>The object pressed; the player sets it, and later raycasts find it.</summary>
        public GameObject pointerPress { get { return m_press; } set { m_press = value; if (value != null) EventSystem.s_pointed = value; } }
    }

    public struct RaycastResult
    {
        /// <summary>
        /// Only the hit object is carried in this stub; Unity's RaycastResult also reports
        /// distance, depth, sorting, the raycaster module and the screen position.
        /// </summary>
        public GameObject gameObject { get; set; }
    }

    public class EventSystem : UIBehaviour
    {
        static EventSystem s_current;
        internal static GameObject s_pointed;

        /// <summary>The enabled event system; a scene without one gets one, as every Unity UI scene has.</summary>
        public static EventSystem current
        {
            get
            {
                if (!s_current || !s_current.isActiveAndEnabled)
                    s_current = FindObjectOfType<EventSystem>() ?? new GameObject("EventSystem").AddComponent<EventSystem>();
                return s_current;
            }
        }

        /// <summary>Nothing is drawn: the hit is the object the pointer last pressed, then its active parents.</summary>
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            var hit = eventData.pointerPress ? eventData.pointerPress : s_pointed;
            if (!hit || !hit.activeInHierarchy) return;
            for (var t = hit.transform; t != null; t = t.parent) raycastResults.Add(new RaycastResult { gameObject = t.gameObject });
        }
    }

    /// <summary>
    /// Only pointer and drag types exist in this stub, with Unity's numbers; Unity also defines
    /// Drop, Scroll, Select, Submit, Cancel and other types.
    /// </summary>
    public enum EventTriggerType { PointerEnter = 0, PointerExit = 1, PointerDown = 2, PointerUp = 3, PointerClick = 4, Drag = 5, BeginDrag = 13, EndDrag = 14 }

    /// <summary>Calls the entries of an event type, as the scene wired them (views add the entries).</summary>
    public class EventTrigger : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler,
        IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public class TriggerEvent : UnityEvent<BaseEventData> { }
        public class Entry
        {
            public EventTriggerType eventID = EventTriggerType.PointerClick;
            public TriggerEvent callback = new TriggerEvent();
        }
        public List<Entry> triggers { get; set; } = new List<Entry>();

        void Execute(EventTriggerType id, BaseEventData data)
        {
            if (!isActiveAndEnabled) return;
            foreach (var e in triggers.ToArray()) if (e.eventID == id) e.callback.Invoke(data);
        }
        public virtual void OnPointerClick(PointerEventData eventData) { Execute(EventTriggerType.PointerClick, eventData); }
        public virtual void OnPointerDown(PointerEventData eventData) { Execute(EventTriggerType.PointerDown, eventData); }
        public virtual void OnPointerUp(PointerEventData eventData) { Execute(EventTriggerType.PointerUp, eventData); }
        public virtual void OnPointerEnter(PointerEventData eventData) { Execute(EventTriggerType.PointerEnter, eventData); }
        public virtual void OnPointerExit(PointerEventData eventData) { Execute(EventTriggerType.PointerExit, eventData); }
        public virtual void OnBeginDrag(PointerEventData eventData) { Execute(EventTriggerType.BeginDrag, eventData); }
        public virtual void OnDrag(PointerEventData eventData) { Execute(EventTriggerType.Drag, eventData); }
        public virtual void OnEndDrag(PointerEventData eventData) { Execute(EventTriggerType.EndDrag, eventData); }
    }
}
