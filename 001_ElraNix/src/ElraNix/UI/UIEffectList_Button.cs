/*
 * A list button for one effect image. It loads the small image into its own Image when it starts.
 * When clicked, it asks the shared UIEffect instance to show the large version of that image.
 */
using UnityEngine;
using UnityEngine.UI;
using ElraNix.DataNotConfuser;
using ElraNix.Data;

namespace ElraNix.UI
{
    public class UIEffectList_Button : UIInterface
    {
        [SerializeField]
        Image m_pImage;

        EffectImage m_vEffect;
        // Use this for initialization
        void Start()
        {
            // SetImageData must run before Start. SetUIData reads m_vEffect, and this call passes
            // null.
            SetUIData(null);
        }

        // Update is called once per frame
        void Update()
        {

        }

        public void SetImageData(EffectImage data)
        {
            m_vEffect = data;
        }

        public override void SetUIData(UIData _data)
        {
            // Ignores its argument and always loads the small image of the stored effect. The URL
            // passes through UrlManager and then PathManager before the image is loaded.
            StartCoroutine(LoadImage(m_pImage, PathManager.GetImageFile(UrlManager.GetImageUrl(m_vEffect.effect_img_small))));
        }

        public void Click_SetEffectMain()
        {
            UIEffect.instance.SetEffectMain(PathManager.GetImageFile(UrlManager.GetImageUrl(m_vEffect.effect_img_big)));
        }
    }
}
