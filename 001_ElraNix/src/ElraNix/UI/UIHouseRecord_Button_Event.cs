/*
 * Forwards pointer down, drag start and pointer up from this object to its UIHouseRecord_Button.
 * Presses here therefore drive the same tap and long-press logic as the entry itself.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace ElraNix.UI
{
    public class UIHouseRecord_Button_Event : MonoBehaviour,
                                                IPointerDownHandler,
                                                IBeginDragHandler,
                                                IPointerUpHandler {
        [SerializeField]
        UIHouseRecord_Button m_pHouse; 

        public void OnPointerDown(PointerEventData eventData){
            m_pHouse.OnPointerDown(eventData);
        }

        //拖拽开始
        public void OnBeginDrag(PointerEventData eventData){
            m_pHouse.OnBeginDrag(eventData);
        }

        //点击抬起
        public void OnPointerUp(PointerEventData eventData){
            m_pHouse.OnPointerUp(eventData);
        }
    }
}
