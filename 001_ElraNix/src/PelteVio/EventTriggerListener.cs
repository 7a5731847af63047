using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace PelteVio
{
    /// <summary>
    /// 给任意物体挂上点击回调，回调参数为被点击的物体
    /// </summary>
    public class EventTriggerListener : MonoBehaviour, IPointerClickHandler
    {
        public Action<GameObject> onClick;

        /// <summary>
        /// Adds at most one listener per object; repeated calls share its onClick, so assigning
        /// replaces earlier handlers.
        /// </summary>
        public static EventTriggerListener Get(GameObject go)
        {
            EventTriggerListener listener = go.GetComponent<EventTriggerListener>();
            if (listener == null)
            {
                listener = go.AddComponent<EventTriggerListener>();
            }
            return listener;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (onClick != null)
            {
                // Passes this object, not eventData.
                onClick(gameObject);
            }
        }
    }
}
