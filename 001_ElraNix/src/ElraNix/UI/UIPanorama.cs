/*
 * Shows a house's 360° panoramas by texturing the image onto a sphere whose centre holds the
 * camera, and dragging turns that camera. InitInterface rebuilds a row of thumbnail buttons from
 * UserConfig.selectHouseDetailsData, sizes the row's content and loads the first panorama through
 * SetPanoramaTexeture. Each thumbnail button later calls the same method through the static
 * instance set in Awake. The collection toggle and effect button are resynced from the house data
 * on every enable, and ChangedCollection passes a changed toggle state to SCollection.
 */
using System.Collections;
using ElraNix.Data;
using ElraNix.DataNotConfuser;
using UnityEngine;
using UnityEngine.UI;

namespace ElraNix.UI
{
    public class UIPanorama : UIInterface, UnityEngine.EventSystems.IDragHandler, UnityEngine.EventSystems.IBeginDragHandler, UnityEngine.EventSystems.IEndDragHandler
    {
        private static readonly float m_fLayoutLen = 192;
        private static readonly float m_fLayoutPadRight = 15;

        [SerializeField] GameObject m_pBrowsePanel;
        [SerializeField] Transform m_pEffectListParent;
        [SerializeField] GridLayoutGroup m_pLayoutGroup;
        [SerializeField] GameObject m_pPreEffectListButton;
        [SerializeField] UIEffect m_pEffectPanel;
        [SerializeField] Toggle m_pCollection;
        [SerializeField] GameObject m_pEffect;
        [SerializeField] Camera m_pCamera;
        [SerializeField] MeshRenderer m_pSphereRenderer;
        private Texture2D m_pTexture;
        private float m_fRotationX = 0.0f;
        private float m_fRotationY = 0.0f;

        /// <summary>
        /// Drag deltas are scaled by these factors into degrees of yaw and pitch.
        /// </summary>
        private float m_fSensitivityX = 0.5f;
        private float m_fSensitivityY = 0.3f;

        /// <summary>
        /// These are the pitch limits in degrees that RoatAngle applies when looking up and when
        /// looking down.
        /// </summary>
        private float m_fUpAngle = 80f;
        private float m_fDownAngle = 80f;

        public static UIPanorama instance;

        private void Awake()
        {
            instance = this;
        }

        // Use this for initialization
        void Start()
        {
            SetUIData(UserConfig.selectHouseDetailsData);
        }

        void OnEnable()
        {
            InitUIListBtn();
        }

        void InitUIListBtn()
        {
            // The toggle mirrors the stored flag, where "1" means collected; the effect button
            // appears only when the house has at least one effect image.
            m_pCollection.isOn = UserConfig.selectHouseDetailsData.if_collect == "1";
            m_pEffect.SetActive(UserConfig.selectHouseDetailsData.house_img_effect != null && UserConfig.selectHouseDetailsData.house_img_effect.Count > 0);
        }

        public void ChangedCollection()
        {
            // When the toggle already equals the stored flag, nothing is sent, so reapplying the
            // stored state to the toggle does not trigger a change.
            if (m_pCollection.isOn == (UserConfig.selectHouseDetailsData.if_collect == "1"))
                return;
            ///1:毛坯房;3:家装
            int type = 3;
            if (UserConfig.selectHouseDetailsData.house_mes.type_name == "白板房"
                || UserConfig.selectHouseDetailsData.house_mes.type_name == "毛坯房")
            {
                type = 1;
            }
            SCollection.instance.ChangeFavorState(type, UserConfig.selectHouseDetailsData.house_mes.house_id, m_pCollection.isOn);
        }

        #region ButtonEvent
        public void Click_Back_Button()
        {
            SysSceneManager.GoToStartScene();
        }

        public void Click_Effect_Button()
        {
            this.gameObject.SetActive(false);
            m_pEffectPanel.gameObject.SetActive(true);
        }

        public void Click_VR_Button()
        {
            DownHouse.DownHouseData(UserConfig.selectHouseDetailsData, false, false, true);

            SysLoad.instance.Load();
            UserConfig.loadViewMode = ViewMode.D3;
        }

        public void Click_Collection_Button()
        {
            Debug.LogError("收藏户型");
        }

        public void Click_MorePhoto_Button()
        {
            m_pBrowsePanel.SetActive(!m_pBrowsePanel.gameObject.activeInHierarchy);
        }

        #endregion

        #region UIData
        public override void SetUIData(UIData _data)
        {
            if (_data is HouseDetailsData2)
            {
                InitInterface();
            }
            else
            {
                Debug.LogError("_data type is not HouseDetails!");
            }
        }
        private void InitInterface()
        {
            // 全景图

            {
                // DestroyImmediate removes the old thumbnails at once rather than at frame end, so
                // they are gone before the new ones are parented.
                var oldButtons = m_pEffectListParent.GetComponentsInChildren<UIPanoramaList_Button>();
                for (int i = 0; i < oldButtons.Length; i++)
                {
                    DestroyImmediate(oldButtons[i].gameObject);
                }
            }

            var panoramas = UserConfig.selectHouseDetailsData.house_img_panorama;
            {//开启滚动条
                // Content width is one cell plus spacing per panorama plus right padding, but
                // never below the screen width minus m_fLayoutLen. Example: cell 200, spacing 10
                // and 3 panoramas give 645; on a 1080-wide screen the minimum of 888 is used, so
                // the row only scrolls once it is wider than that.
                float w = (m_pLayoutGroup.cellSize.x + m_pLayoutGroup.spacing.x) * (panoramas.Count) + m_fLayoutPadRight;
                if (w < Screen.width - m_fLayoutLen)
                {
                    w = Screen.width - m_fLayoutLen;
                }
                float h = m_pLayoutGroup.GetComponent<RectTransform>().sizeDelta.y;
                m_pLayoutGroup.GetComponent<RectTransform>().sizeDelta = new Vector2(w, h);
            }
            for (int i = 0, length = panoramas.Count; i < length; i++)
            {
                // Each thumbnail gets its data here, before its own Start loads the small image
                // from that data. Its scale is reset because reparenting keeps world scale and can
                // leave a different local scale.
                GameObject pGet = Instantiate(m_pPreEffectListButton);
                pGet.transform.SetParent(m_pEffectListParent.transform);
                pGet.GetComponent<RectTransform>().localScale = Vector3.one;
                pGet.GetComponent<UIPanoramaList_Button>().SetImageData(panoramas[i]);
            }

            // With no panoramas, only an error is logged and the sphere keeps whatever texture it
            // had.
            if (panoramas.Count < 1)
            {
                Debug.LogError("没有全景图数据");
            }
            else
                SetPanoramaTexeture(PathManager.GetImageFile(UrlManager.GetImageUrl(panoramas[0].panorama_img)));
        }

        #endregion

        /// <summary>
        /// 判断file文件并为全景图赋值
        /// </summary>
        public void SetPanoramaTexeture(string path)
        {
            StartCoroutine(LoadTexture(path));
        }

        IEnumerator LoadTexture(string path)
        {
            WWW www = new WWW("file://" + path);
            yield return www;
            if (www == null || !string.IsNullOrEmpty(www.error))
            {
                Debug.LogError("加载本地图片失败:" + path);
                yield return null;
            }
            else
            {
                // LoadImageIntoTexture resizes the 1×1 texture to the image's size. The old
                // texture is destroyed only once the new one is ready, so a failed load leaves the
                // current image in place.
                var texture = new Texture2D(1, 1);

                www.LoadImageIntoTexture(texture);

                // The texture of the previous panorama is destroyed once it is replaced.
                if (m_pTexture != null)
                    Destroy(m_pTexture);
                m_pTexture = texture;
                m_pSphereRenderer.material.mainTexture = texture;

                // A U scale of -1 mirrors the image horizontally, since the sphere is seen from
                // the inside.
                m_pSphereRenderer.material.mainTextureScale = new Vector2(-1, 1);
            }

            m_pCamera.transform.position = m_pSphereRenderer.transform.position;
            yield return null;
        }

        /// <summary>
        /// 旋转相机
        /// </summary>
        /// <param name="hor">左右旋转的角度</param>
        /// <param name="ver">上下旋转的角度</param>
        /// <param name="upAng">上旋转的角度</param>
        /// <param name="downAng">下旋转的角度</param>
        private void RoatAngle(float hor, float ver, float upAng, float downAng)
        {
            // eulerAngles.x lies in 0 to 360, so the new pitch x - ver is tested in two ranges.
            // Above 180 but below 360 - upAng, it is clamped to 360 - upAng: x 300 and ver 30 give
            // 270, which is set to 280. Between downAng and 180, it is clamped to downAng: x 70
            // and ver -15 give 85, which is set to 80. Every branch adds hor to yaw; only the
            // unclamped one zeroes roll.
            if ((m_pCamera.transform.eulerAngles.x - ver) > 180 && (m_pCamera.transform.eulerAngles.x - ver) < (360 - upAng))
            {
                m_pCamera.transform.eulerAngles = new Vector3(360 - upAng, m_pCamera.transform.eulerAngles.y + hor, m_pCamera.transform.eulerAngles.z);
            }
            else if ((m_pCamera.transform.eulerAngles.x - ver) > downAng && (m_pCamera.transform.eulerAngles.x - ver) <= 180)
            {
                m_pCamera.transform.eulerAngles = new Vector3(downAng, m_pCamera.transform.eulerAngles.y + hor, m_pCamera.transform.eulerAngles.z);
            }
            else
            {
                m_pCamera.transform.eulerAngles = new Vector3(m_pCamera.transform.eulerAngles.x - ver, m_pCamera.transform.eulerAngles.y + hor, 0);
            }
        }

        /// <summary>
        /// 开始拖拽
        /// </summary>
        public void OnBeginDrag(UnityEngine.EventSystems.PointerEventData eventData)
        {
            // Begin, drag and end all apply the same delta, so the first and last movement of a
            // drag also turn the camera.
            RoatAngle(eventData.delta.x * m_fSensitivityX, eventData.delta.y * m_fSensitivityY, m_fUpAngle, m_fDownAngle);
        }

        /// <summary>
        /// 拖动过程中
        /// </summary>
        public void OnDrag(UnityEngine.EventSystems.PointerEventData eventData)
        {
            RoatAngle(eventData.delta.x * m_fSensitivityX, eventData.delta.y * m_fSensitivityY, m_fUpAngle, m_fDownAngle);
        }

        /// <summary>
        /// 结束拖动
        /// </summary>
        public void OnEndDrag(UnityEngine.EventSystems.PointerEventData eventData)
        {
            RoatAngle(eventData.delta.x * m_fSensitivityX, eventData.delta.y * m_fSensitivityY, m_fUpAngle, m_fDownAngle);
        }
    }

}
