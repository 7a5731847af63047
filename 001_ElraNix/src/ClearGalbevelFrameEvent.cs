/*
 * Hooks the Button on the same GameObject so every click calls PelteVio.RemoveAllEvent; if no
 * Button is found, Start subscribes nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using PelteVio;

public class ClearGalbevelFrameEvent : MonoBehaviour {
    
    private Button m_pBackButton;

    // Use this for initialization
    void Start () {
        if (m_pBackButton == null)
        {
            m_pBackButton = gameObject.GetComponent<Button>();
        }

        if (m_pBackButton != null)
        {
            m_pBackButton.onClick.AddListener(ClearEvent);
        }
    }

    private void ClearEvent()
    {
        PelteVio.PelteVio.RemoveAllEvent();
    }
}
