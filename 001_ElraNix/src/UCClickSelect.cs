/*
 * Gives one-of-many highlighting among sibling items. A click paints this item's graphics in the
 * select colour and resets every other UCClickSelect under the same parent to the default colour.
 * Enabling an item also resets it to the default.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UCClickSelect : MonoBehaviour, IPointerClickHandler
{
    [SerializeField]
    private Color m_SelectColor;
    [SerializeField]
    private Color m_DefColor;
    [SerializeField]
    private Graphic[] m_ChangeColor;

    void OnEnable()
    {
        for (int i = 0; i < m_ChangeColor.Length; i++)
        {
            m_ChangeColor[i].color = m_DefColor;
        }
    }

    void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
    {
        for (int i = 0; i < m_ChangeColor.Length; i++)
        {
            m_ChangeColor[i].color = m_SelectColor;
        }
        // Searches the whole subtree of the parent, so deeper descendants are reset too; inactive
        // ones are not found and keep their colour.
        UCClickSelect[] all = transform.parent.GetComponentsInChildren<UCClickSelect>();
        for (int i = 0; i < all.Length; i++)
        {
            if (all[i] == this)
            {
                continue;
            }
            all[i].SetDefColor();
        }
    }

    //恢复初始颜色
    void SetDefColor()
    {
        for (int i = 0; i < m_ChangeColor.Length; i++)
        {
            m_ChangeColor[i].color = m_DefColor;
        }
    }
}
