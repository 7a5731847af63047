/*
 * Shows the effect images of the house held in UserConfig.selectHouseDetailsData. On every enable
 * it sets the favorite toggle and the panorama button, clears and rebuilds the thumbnail strip,
 * and loads the first image into the main view. The remaining handlers toggle the photo browser,
 * hand over to the panorama panel, return to the start scene, or start the house download for 3D
 * viewing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using ElraNix.Data;
using ElraNix.DataNotConfuser;
using UnityEngine.EventSystems;

/*
 * 效果
 * 
 */

namespace ElraNix.UI {
    public class UIEffect : UIInterface {

        #region 单例
        /// <summary>
        /// Assigned in Awake, so it refers to the most recently awakened instance and is null
        /// before that.
        /// </summary>
        public static UIEffect instance;

        void Awake() {
            instance = this;
        }
        #endregion

        [SerializeField]
        private Image m_pMainImage;

        [SerializeField]
        private GameObject m_pBrowsePanel;

        [SerializeField]
        private Transform m_pEffectListParent;

        [SerializeField]
        private GridLayoutGroup m_pLayoutGroup;

        [SerializeField]
        private GameObject m_pPreEffectListButton;

        [SerializeField]
        private UIPanorama m_pPanorams;

        [SerializeField]
        private Toggle m_pCollection;
        [SerializeField]
        private GameObject m_pPanorama;



        void Start() {

        }

        void OnEnable() {
            InitUIListBtn();
        }

        private void InitUIListBtn() {
            // Passes the selected house in. SetUIData rebuilds the strip only when that object is
            // a HouseDetailsData2.
            SetUIData(UserConfig.selectHouseDetailsData);
            //收藏按钮状态

            m_pCollection.isOn = UserConfig.selectHouseDetailsData.if_collect == "1";
            // The panorama button appears only when the panorama list exists and has at least one
            // entry.
            m_pPanorama.SetActive(UserConfig.selectHouseDetailsData.house_img_panorama != null && UserConfig.selectHouseDetailsData.house_img_panorama.Count > 0);
        }

        public void ChangedCollection() {            
            // As in UI3DViewManager, a toggle that matches the stored state sends no request. The
            // two listed type names map to type 1 and everything else to 3.
            if(m_pCollection.isOn == (UserConfig.selectHouseDetailsData.if_collect == "1"))
                return;
            int houseType = 3; ;
            if(UserConfig.selectHouseDetailsData.house_mes.type_name =="白板房" ||UserConfig.selectHouseDetailsData.house_mes.type_name =="毛坯房") {
                houseType = 1;
            }
             // Passes the toggle's new state, so turning it on adds a favorite and turning it off
             // removes it.
             SCollection.instance.ChangeFavorState(houseType, UserConfig.selectHouseDetailsData.house_mes.house_id, m_pCollection.isOn);
        }

        /// <summary>
        /// 点击返回
        /// </summary>
        public void Click_Back_Button() {
            SysSceneManager.GoToStartScene();
        }

        /// <summary>
        /// 点击更多按钮
        /// </summary>
        public void Click_MorePhoto_Button() {
            // Uses activeInHierarchy, so a panel hidden by an inactive parent is switched on.
            m_pBrowsePanel.SetActive(!m_pBrowsePanel.gameObject.activeInHierarchy);
        }

        /// <summary>
        /// 点击全景视图按钮
        /// </summary>
        public void Click_Panorama_Button() {
            // Hides this panel before showing the panorama one, so only one of them is visible.
            this.gameObject.SetActive(false);
            m_pPanorams.gameObject.SetActive(true);
        }

        /// <summary>
        /// 点击VR模式按钮
        /// </summary>
        public void Click_VR_Button() {
            DownHouse.DownHouseData(UserConfig.selectHouseDetailsData, false, false, true);
            SysLoad.instance.Load();
            UserConfig.loadViewMode = ViewMode.D3;
        }

        public override void SetUIData(UIData _data) {
            if (!(_data is HouseDetailsData2)) {
                Debug.LogError("_data type is not HouseDetailsData2!");
                return;
            }
            InitInterface();
        }

        private void InitInterface() {
            // DestroyImmediate removes the old buttons now. Destroy would leave them under the
            // parent until the end of the frame, alongside the new ones added below.
            UIEffectList_Button[] oldButtonArray = m_pEffectListParent.GetComponentsInChildren<UIEffectList_Button>();
            for(int i = 0; i != oldButtonArray.Length; i++)
                DestroyImmediate(oldButtonArray[i].gameObject);

            List<EffectImage> effectList = UserConfig.selectHouseDetailsData.house_img_effect;
            // With no images, the old main image stays and the strip is left empty.
            if(effectList.Count < 1) {
                Debug.LogError("没有效果图");
                return;
            }

            // The first entry's large image becomes the main view. Its server address is turned
            // into a local file path before loading.
            SetEffectMain(PathManager.GetImageFile(UrlManager.GetImageUrl(effectList[0].effect_img_big)));

            //柱单元大小
            float w = (m_pLayoutGroup.cellSize.x + m_pLayoutGroup.spacing.x) * effectList.Count;
            if(w < Screen.width - 192)
                w = Screen.width - 192;
            float h = m_pLayoutGroup.GetComponent<RectTransform>().sizeDelta.y;
            m_pLayoutGroup.GetComponent<RectTransform>().sizeDelta = new Vector2(w, h);
            
            for(int i = 0; i < effectList.Count; i++) {
                GameObject obj = Instantiate(m_pPreEffectListButton);
                obj.transform.SetParent(m_pEffectListParent.transform);
                // SetParent keeps the world scale by default, which can change the local scale, so
                // it is reset to one.
                obj.GetComponent<RectTransform>().localScale = Vector3.one;
                obj.GetComponent<UIEffectList_Button>().SetImageData(effectList[i]);
            }
        }

        /// <summary>
        /// 切换效果图的大图
        /// </summary>
        /// <param name="path"></param>
        public void SetEffectMain(string path) {
            // StartCoroutine needs this object to be active when it is called.
            StartCoroutine(LoadImage(m_pMainImage, path));
        }
    }
}
