/*
 * Chooses which view panel is visible when the scene starts. If UserConfig.curViewMode is
 * Panorama, the panorama panel is shown and the effect panel hidden; if it is Effect, the reverse.
 * Any other mode leaves both panels as they are in the scene.
 */
using UnityEngine;
using ElraNix.Data;
using ElraNix.DataNotConfuser;
using FrameWork.UI;

namespace ElraNix.UI
{
    public class SceneManager_Effect : MonoBehaviour
    {
        [SerializeField]
        UIPanorama m_pPanorama;
        [SerializeField]
        UIEffect m_pEffect;

        void Start()
        {
            if(UserConfig.curViewMode == ViewMode.Panorama)
            {
                m_pPanorama.gameObject.SetActive(true);
                m_pEffect.gameObject.SetActive(false);
            }
            else if (UserConfig.curViewMode == ViewMode.Effect)
            {
                m_pPanorama.gameObject.SetActive(false);
                m_pEffect.gameObject.SetActive(true);
            }
        }

        void Update()
        {

        }
    }
}
