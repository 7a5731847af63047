/*
 * Represents one entry in the house browsing history. A short tap flips this entry's "isLeft"
 * animator flag and tells its siblings to set theirs back. Holding the entry for m_fLimit seconds
 * without dragging or releasing turns on delete-select mode for every entry, through the static
 * s_bDeleteSelect, and makes all siblings show an unchecked toggle. In delete-select mode a tap
 * flips the toggle instead. Handlers sent by name delete the checked entries, select all entries
 * or hide the toggles. The panorama and VR buttons record the browse time, pass the data to
 * DownHouse, select the house, show the loader and set the view mode to open.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

using ElraNix.Data;

using ElraNix;
using System.IO;
using ElraNix.DataNotConfuser;
using ElraNix.DownLoard;

namespace ElraNix.UI
{
    public class UIHouseRecord_Button : UIInterface,
                                        IPointerDownHandler,
                                        IBeginDragHandler,
                                        IPointerUpHandler
{
        /// <summary>
        /// Hold time in seconds before a press counts as long. It is shared by all entries.
        /// </summary>
        private static float m_fLimit = 1.0f;
        /// <summary>
        /// Static, so one long press puts every history entry into delete-select mode at once.
        /// </summary>
        public static bool s_bDeleteSelect = false;
        [SerializeField]
        Image m_pHouse_Effect;
        [SerializeField]
        Text m_pRoomInfo_Text;
        [SerializeField]
        Toggle m_pToggle;
        [SerializeField]
        GameObject m_pToggleObj;
        [SerializeField]
        Animator m_pAnimator;
        [SerializeField]
        Button m_pPanoramaBtn;
        [SerializeField]
        GameObject m_pPanoramaMask;

        private HouseDetailsData2 m_pHouseDetailsData;
        /// <summary>
        /// Set when the pointer is released or a drag starts. LongPress reads it to tell whether
        /// the press was held the whole time.
        /// </summary>
        private bool m_bPassEnd = false;
        /// <summary>
        /// Set when a long press completes. It stays set until the next qualifying pointer down, so
        /// the click that comes with that release does not count as a tap.
        /// </summary>
        private bool m_bLongPass = false;

        void Start()
        {
            SetHouse_Group();
        }

        void OnEnable()
        {
            // Hides the checkbox each time the entry is enabled. s_bDeleteSelect is not changed
            // here.
            m_pToggleObj.SetActive(false);
        }

        public void Click_MainHouse_Button()
        {
            // After a long press in normal mode, both conditions fail, so the release click does
            // nothing.
            if (!s_bDeleteSelect && !m_bLongPass)
            {
                m_pAnimator.SetBool("isLeft", !m_pAnimator.GetBool("isLeft"));
                // BroadcastMessage on the parent also reaches this entry.
                // ReceiveMessageAnchorCenter skips it, so only the siblings change.
                transform.parent.BroadcastMessage("ReceiveMessageAnchorCenter", this, SendMessageOptions.DontRequireReceiver);
            }
            else if (s_bDeleteSelect)
            {
                m_pToggle.isOn = !m_pToggle.isOn;
            }
        }

        private void ReceiveMessageAnchorCenter(UIHouseRecord_Button house)
        {
            // Every other entry is set to isLeft true, so at most one entry keeps isLeft false
            // after a tap.
            if (house != this)
            {
                m_pAnimator.SetBool("isLeft", true);
            }
        }

        /**
         * 全景按钮
         */
        public void Click_Panorama_Button()
        {
            DBManager.instance.Update_BrowseHouseDataTime(m_pHouseDetailsData.house_mes.house_id);//记录浏览历史
            // DownHouse is called first, and only then does the house become the selection and the
            // loader appear.
            DownHouse.DownHouseData(m_pHouseDetailsData, true, true, false);//先处理下载
            UserConfig.selectHouseDetailsData = m_pHouseDetailsData;
            SysLoad.instance.Load();
            UserConfig.loadViewMode = ViewMode.Panorama;//处理后跳转 自动进入全景
        }

        /**
         * VR按钮
         */
        public void Click_VR_Button()
        {
            DBManager.instance.Update_BrowseHouseDataTime(m_pHouseDetailsData.house_mes.house_id);//记录浏览历史
            DownHouse.DownHouseData(m_pHouseDetailsData, false, false,true);//先处理下载
            UserConfig.selectHouseDetailsData = m_pHouseDetailsData;
            SysLoad.instance.Load();
            UserConfig.loadViewMode = ViewMode.D3;//处理后跳转 自动进入VR
        }

        /**
         * 删除户型
         */
        public void Click_Delete_Button()
        {
            StartCoroutine(DeleteHouseFly());
        }

        /// <summary>
        /// The 0.1 s wait lets the deleting dialog draw before the database delete runs.
        /// </summary>
        IEnumerator DeleteHouseFly()
        {
            UIDeleteDialog.instance.Show("正在删除");
            yield return new WaitForSeconds(0.1f);
            DBManager.instance.Delete_BrowseHouseData(m_pHouseDetailsData.house_mes.house_id);
            // Destroy takes effect after the current frame's update, so this object still exists
            // when UIHistoryRecord.instance.SetUIData(null) runs next.
            Destroy(this.gameObject);
            UIHistoryRecord.instance.SetUIData(null);
            UIDeleteDialog.instance.Hide();
            yield return null;
        }

        /**
         * 设置户型数据
         */
        public void SetHouseDeta(HouseDetailsData2 houseDeta)
        {
            this.m_pHouseDetailsData = houseDeta;
        }

        public override void SetUIData(UIData _data)
        {
            Debug.LogError("Set UI  Data");
            // A null _data also fails this test and is ignored.
            if (!(_data is HouseDetailsData2))
            {
                Debug.LogError("_data type is not HouseDetails!");
                return;
            }
            this.m_pHouseDetailsData = (_data as HouseDetailsData2);
        }


        void SetHouse_Group()
        {
            // 设置图片，根据缓存有无，加载本地或者线上资源
            HouseMessage _mes = m_pHouseDetailsData.house_mes.GetDesignHouseMessage();
            // The area comes from GetDesignHouseMessage, not from house_mes directly.
            m_pRoomInfo_Text.text = m_pHouseDetailsData.house_mes.name + "\n\r" + _mes.area + "平";

            if (m_pHouseDetailsData.cover == null)//没有走DownHouse有imgHouse取 房屋介绍封面 没有取效果图列表0
            {
                // With no cover and no effect images, the method returns here. The panorama button
                // then keeps whatever state it had before.
                if (m_pHouseDetailsData.house_img_effect == null || m_pHouseDetailsData.house_img_effect.Count < 1)
                {
                    Debug.LogError("户型没有效果图-> " + m_pHouseDetailsData.house_mes.house_id);
                    return;
                }
                // The image URL is mapped to its local cache path. The file is loaded from disk
                // only when it exists.
                string _path = PathManager.GetImageFile(UrlManager.GetImageUrl(m_pHouseDetailsData.house_img_effect[0].effect_img_big));
                // A cached image is used only when the path exists as a file, which is checked
                // with File.Exists. Otherwise a LoaderImage is added to fetch the image from the
                // network.
                if (_path != null && File.Exists(_path))
                {
                    StartCoroutine(LoadImage(m_pHouse_Effect, _path));
                }
                else
                {
                    // A new LoaderImage is added at each call. SetHouse_Group runs from Start, so
                    // that is once per entry.
                    LoaderImage load = m_pHouse_Effect.gameObject.AddComponent<LoaderImage>();
                    load.loadImage(UrlManager.GetImageUrl(m_pHouseDetailsData.house_img_effect[0].effect_img_big));
                }
            }
            else //按常理经过DownHouse的应该走这里这个m_pHouseDetailsData.cover
            {
                string _path = PathManager.GetImageFile(UrlManager.GetImageUrl(m_pHouseDetailsData.cover));
                if (_path != null && File.Exists(_path))
                {
                    StartCoroutine(LoadImage(m_pHouse_Effect, _path));
                }
                else
                {
                    LoaderImage load = m_pHouse_Effect.gameObject.AddComponent<LoaderImage>();
                    load.loadImage(UrlManager.GetImageUrl(m_pHouseDetailsData.cover));
                }
            }

            // 设置全景图功能
            if (m_pHouseDetailsData.house_img_panorama != null && m_pHouseDetailsData.house_img_panorama.Count > 0)
            {
                m_pPanoramaBtn.enabled = true;
                m_pPanoramaMask.SetActive(false);
            }
            else
            {
                m_pPanoramaBtn.enabled = false;
                m_pPanoramaMask.SetActive(true);
            }
        }

        /// <summary>
        /// Only entries whose toggle is checked are removed from the database and destroyed.
        /// </summary>
        private void ReceiveMsg_AutoDelete()
        {
            if (m_pToggle.isOn)
            {
                DBManager.instance.Delete_BrowseHouseData(m_pHouseDetailsData.house_mes.house_id);
                Destroy(this.gameObject);
            }
        }

        private void ReceiveMsg_SelectAll()
        {
            if (m_pToggle.isOn == false)
            {
                m_pToggle.isOn = true;
            }
        }

        private void ReceiveMsg_Cancel()
        {
            m_pToggleObj.SetActive(false);
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            // A long press is timed only while isLeft is true. An entry showing isLeft false
            // ignores presses.
            if (m_pAnimator.GetBool("isLeft"))
            {
                m_bLongPass = false;
                // Both flags are cleared, so state from an earlier press cannot end or block this
                // one.
                m_bPassEnd = false;
                StartCoroutine(LongPress());
            }
        }

        //拖拽开始
        public void OnBeginDrag(PointerEventData eventData)
        {
            // Starting a drag ends the hold, so scrolling the list never turns on delete mode.
            m_bPassEnd = true;
        }

        //点击抬起
        public void OnPointerUp(PointerEventData eventData)
        {
            m_bPassEnd = true;//抬起了证明 没有拖拽 也算长按结束
        }

        IEnumerator LongPress()
        {
            yield return new WaitForSeconds(m_fLimit);
            // For example, a press held from t=0 with no drag or release by t=1.0 s turns on
            // delete-select mode. A release at 0.5 s sets m_bPassEnd and nothing happens.
            if (m_bPassEnd == false)
            {
                m_bLongPass = true;
                s_bDeleteSelect = true;
                UIHistoryRecord.instance.InitState(s_bDeleteSelect);
                transform.parent.BroadcastMessage("ReceiveMessageAnchorCenter", this, SendMessageOptions.DontRequireReceiver);
                // The long-press broadcast also reaches the pressed entry, so every entry, this
                // one included, shows an unchecked toggle.
                transform.parent.BroadcastMessage("ReceiveMsg_LongPress", this, SendMessageOptions.DontRequireReceiver);
            }
            yield return null;
        }



        /**
         * 长按回调
         */
        private void ReceiveMsg_LongPress(UIHouseRecord_Button hose)
        {
            m_pToggle.isOn = false;
            m_pToggleObj.SetActive(true);
        }
    }
}
