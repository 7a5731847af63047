using ElraNix.Data;
using ElraNix.DataNotConfuser;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 下方预览图列表button
/// </summary>
namespace ElraNix.UI
{
    public class UIPanoramaList_Button : UIInterface
    {
        [SerializeField]
        Image m_pImage;

        private PanoramaImage m_vPanorama;

        private void Start()
        {
            // This requires SetImageData to have run before Start, which InitInterface does right
            // after Instantiate. Without it, m_vPanorama would be null here.
            SetUIData(null);
        }

        private void Update()
        {

        }

        #region ButtonEvent

        public void Click_SetPanoramaMain_Button()
        {
            UIPanorama.instance.SetPanoramaTexeture(PathManager.GetImageFile(UrlManager.GetImageUrl(m_vPanorama.panorama_img)));
        }

        #endregion

        public void SetImageData(PanoramaImage data)
        {
            m_vPanorama = data;
        }

        #region UIData
        public override void SetUIData(UIData _data)
        {
            //异步下载图片
            StartCoroutine(LoadImage(m_pImage, PathManager.GetImageFile(UrlManager.GetImageUrl(m_vPanorama.panorama_img_small))));
        }

        #endregion
    }
}
