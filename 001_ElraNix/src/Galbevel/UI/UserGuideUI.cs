/*
 * Shows a two-page user guide. Start opens on page one, the first confirm switches to page two,
 * and the second confirm hides both pages and asks GalbevelUIManager to destroy the guide.
 */
using UnityEngine;
using UnityEngine.UI;
using PelteVio;
using UnityEngine.Events;

namespace Galbevel.UI
{
    public class UserGuideUI : MonoBehaviour
    {
        [SerializeField]
        private GameObject m_pFirstPageGuide;
        [SerializeField]
        private GameObject m_pSecondPageGuide;

        [SerializeField]
        private Button m_pFirstConfirmButton;
        [SerializeField]
        private Button m_pSecondeConfirmButton;


        public UserGuideUI() { }

        private void Start()
        {
            m_pFirstPageGuide.SetActive(true);
            m_pSecondPageGuide.SetActive(false);

            // Listeners are added in Start, so the buttons do nothing until this component has
            // started.
            m_pFirstConfirmButton.onClick.AddListener(OnClickFirstConfirm);
            m_pSecondeConfirmButton.onClick.AddListener(OnClickSecondConfirm);
        }

        private void OnClickFirstConfirm()
        {
            m_pFirstPageGuide.SetActive(false);
            m_pSecondPageGuide.SetActive(true);
        }

        /// <summary>
        /// Hiding both pages first keeps the guide invisible even if the manager does not remove it
        /// at once.
        /// </summary>
        private void OnClickSecondConfirm()
        {
            m_pFirstPageGuide.SetActive(false);
            m_pSecondPageGuide.SetActive(false);
            // The name must match the one used when the guide was loaded through GalbevelUIManager.
            GalbevelUIManager.Instance.DestoryUI("UserGuideUI");
        }
    }
}
