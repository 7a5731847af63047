/*
 * Hides an object when it is clicked, unless the click also lands on an exempt object. On each
 * click it raycasts through every raycaster at the mouse position and stops if the exempt object
 * is among the hits. Otherwise it raises OnClose and then deactivates the configured target, or
 * its own GameObject if no target is set.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace FrameWork.UI.Component
{
    /// <summary>
    //隐藏自己
    /// </summary>
    public class UCCloseSelf : MonoBehaviour, IPointerClickHandler
    {
        public delegate void CloseEventHanler();

        [SerializeField, Header("隐藏该对象,如果为空，关闭组件的gameobject")]
        private GameObject m_pCloseObj;
        [SerializeField, Header("点击到该对象上，不隐藏")]
        private GameObject m_pUnCloseObj;
        [SerializeField]
        public event UCCloseSelf.CloseEventHanler OnClose;

        void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
        {
            // Builds a new event at Input.mousePosition instead of using eventData, so every
            // object under the pointer is reported, not only the one that took the click.
            PointerEventData pointerEventData = new PointerEventData(EventSystem.current);
            pointerEventData.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
            var results = new System.Collections.Generic.List<RaycastResult>();
            EventSystem.current.RaycastAll(pointerEventData, results);

            //判断是否点击到m_pUnCloseObj上
            for (int i = 0; i < results.Count; i++)
            {
                // The match is by exact object, so only a hit reported for m_pUnCloseObj itself
                // stops the close.
                if (results[i].gameObject == m_pUnCloseObj)
                {
                    return;
                }
            }

            // Listeners run while the target is still active.
            if (OnClose != null)
            {
                OnClose();
            }
            if (!m_pCloseObj)
            {
                gameObject.SetActive(false);
            }
            else
            {
                m_pCloseObj.SetActive(false);
            }
        }
    }
}
