/*
 * A single house card in a list. On Start it shows the card's name, area and floor-plan image,
 * then posts a request for the house's full details. A successful reply is stored in
 * m_vHouseDetailesData and may unlock the panorama button. The panorama and VR buttons both need
 * that stored reply. Each one records the house in the local database and browse history, starts
 * the download, sets the load view mode and calls SysLoad. Cards under the same parent coordinate
 * their slide animation through broadcast messages.
 */
using UnityEngine;
using System.Collections;
using System;
using BestHTTP;
using UnityEngine.UI;
using ElraNix.DownLoard;
using ElraNix.DataNotConfuser;
using ElraNix.Data;

namespace ElraNix.UI
{
    public class UIHouseBaseData : UIInterface
    {
        #region 字段
        #region 显示
        [SerializeField]
        protected LoaderImage m_pRoom_Image;        //户型图

        [SerializeField]
        protected Text m_pRoomInfo_Text;            //户型信息
        #endregion

        [SerializeField]
        private Animator m_pAnimator;

        [SerializeField]
        private Button m_pPanoramaBtn;
        [SerializeField]
        private GameObject m_pPanoramaMask;

        private GameObject m_pBelongPageObj;//父页面

        protected HouseBaseData m_pHouseData;           //数据
        /// <summary>
        /// Set only when the details request returns code 1001. Until then both view buttons log an
        /// error and do nothing.
        /// </summary>
        HouseDetailsData2 m_vHouseDetailesData;
        #endregion

        #region 方法
        // Use this for initialization
        void Start()
        {
            // The card data must be set first, through SetHouseDeta or SetUIData, because
            // SetHouse_Group reads m_pHouseData right away.
            SetHouse_Group();
        }

        public void Click_MainHouse_Button()
        {
            // Flips this card's isLeft state, so a second click undoes the first.
            m_pAnimator.SetBool("isLeft", !m_pAnimator.GetBool("isLeft"));

            // Every card under the same parent gets this message, this card included. The
            // DontRequireReceiver option means children without the handler are skipped without an
            // error.
            transform.parent.BroadcastMessage("ReceiveMessageAnchorCenter", this, SendMessageOptions.DontRequireReceiver);
        }

        void ReceiveMessageAnchorCenter(UIHouseBaseData house)
        {
            // The sender also receives its own broadcast, so this check stops it from undoing the
            // toggle it just made. Every other card is forced to isLeft = true.
            if (house != this)
            {
                m_pAnimator.SetBool("isLeft", true);
            }
        }

        [SerializeField]
        void Click_Panorama_Button()
        {
            if (m_vHouseDetailesData == null)
            {
                Debug.LogError("Error->> UIHouseBaseData: 详情数据null");
                return;
            }

            // The selection is stored before the download starts and before SysLoad.instance.Load
            // is called.
            UserConfig.selectHouseDetailsData = m_vHouseDetailesData;
            if (m_vHouseDetailesData.cover == null)
                Debug.LogError("this null");
            // Saves the full details as JSON under the house id, so the database row matches what
            // is being opened.
            DBManager.instance.UpdateHouseData(new DB_Table_HouseData { id = m_vHouseDetailesData.house_mes.house_id, jsondata = LitJson.JsonMapper.ToJson(m_vHouseDetailesData) });
            DBManager.instance.Update_BrowseHouseDataTime(m_vHouseDetailesData.house_mes.house_id);//记录浏览历史
            // For panorama, the first two flags are true and the third is false. The VR path below
            // uses the opposite pattern.
            DownHouse.DownHouseData(m_vHouseDetailesData, true, true, false);
            UserConfig.loadViewMode = ViewMode.Panorama;
            SysLoad.instance.Load();
        }


        [SerializeField]
        void Click_VR_Button()
        {
            // Same sequence as the panorama button, except that it downloads the scene and models and
            // sets the mode to D3.
            if (m_vHouseDetailesData == null)
            {
                Debug.LogError("Error->> UIHouseBaseData: 详情数据null");
                return;
            }

            UserConfig.selectHouseDetailsData = m_vHouseDetailesData;
            if (m_vHouseDetailesData.cover == null)
                Debug.LogError("this null");
            DBManager.instance.UpdateHouseData(new DB_Table_HouseData { id = m_vHouseDetailesData.house_mes.house_id, jsondata = LitJson.JsonMapper.ToJson(m_vHouseDetailesData) });
            DBManager.instance.Update_BrowseHouseDataTime(m_vHouseDetailesData.house_mes.house_id);//记录浏览历史
            DownHouse.DownHouseData(m_vHouseDetailesData, false, false, true);
            UserConfig.loadViewMode = ViewMode.D3;
            SysLoad.instance.Load();
        }

        /// <summary>
        /// 点击删除按钮
        /// </summary>
        public void Click_Delete_Button()
        {
            // RequireReceiver makes Unity log an error if no parent object handles
            // ReceivesMessage_Delete.
            gameObject.SendMessageUpwards("ReceivesMessage_Delete", m_pHouseData.house_id, SendMessageOptions.RequireReceiver);
        }

        /// <summary>
        /// 设置户型数据
        /// </summary>
        public void SetHouseDeta(HouseBaseData houseDeta)
        {
            m_pHouseData = houseDeta;
        }

        /// <summary>
        /// 设置显示数据
        /// </summary>
        /// <param name="_data"></param>
        public override void SetUIData(UIData _data)
        {
            Debug.LogError("Set UI  Data");
            // A null or wrongly typed argument leaves m_pHouseData unchanged.
            if (!(_data is HouseBaseData))
            {
                Debug.LogError("_data type is not HouseDetails!");
                return;
            }

            m_pHouseData = _data as HouseBaseData;
        }

        /// <summary>
        /// 设置户型小组
        /// </summary>
        private void SetHouse_Group()
        {
            // Shows the name on the first line, then the area followed by the unit character.
            m_pRoomInfo_Text.text = m_pHouseData.name + "\n\r" + m_pHouseData.area + "平";
            m_pRoom_Image.loadImage(UrlManager.GetImageUrl(m_pHouseData.img_house));

            // The request runs as a coroutine, so the card appears before the details arrive.
            StartCoroutine(LoadHouseDataThread(m_pHouseData.house_id));
        }

        public void SetBelonePage(GameObject curPag)
        {
            m_pBelongPageObj = curPag;
        }

        IEnumerator LoadHouseDataThread(string _id)
        {
            // Sends a form POST with the user id, token and house id taken from UserConfig.
            HTTPRequest request = new HTTPRequest(new Uri(UrlManager.GetHouseDetailsUrl()), HTTPMethods.Post);
            // Add form data
            request.AddField("user_id", UserConfig.userData.data.user_id);
            request.AddField("token", UserConfig.userData.data.token);
            request.AddField("house_id", _id);
            request.Send();
            // BestHTTP's HTTPRequest can be yielded as a coroutine. The code after this line runs
            // only once the request has finished.
            yield return StartCoroutine(request);
            string text = request.Response.DataAsText;
            Debug.Log("UIHouseBaseData : " + text + " ,url: " + UrlManager.GetHouseDetailsUrl());
            if (text != null)
            {
                try
                {
                    // First parses only the status code. The full payload is parsed only when the
                    // code is 1001.
                    PreUIData preUIData = LitJson.JsonMapper.ToObject<PreUIData>(text);

                    if (preUIData.code.Equals("1000"))
                    {
                        Debug.LogError("Error Info in HomeDetailsUI!");
                    }
                    else if (preUIData.code.Equals("1001"))
                    {
                        HouseDetailsJson data = LitJson.JsonMapper.ToObject<HouseDetailsJson>(text);
                        m_vHouseDetailesData = data.data;
                        // The details reply gets the card's list image as its cover. This gives
                        // the saved JSON and the later views an image to show.
                        m_vHouseDetailesData.cover = m_pHouseData.img_house;
                        // The panorama button is unlocked only when at least one panorama image
                        // exists. With an empty or missing list, the button and its mask keep
                        // their scene state.
                        if (m_vHouseDetailesData.house_img_panorama != null && m_vHouseDetailesData.house_img_panorama.Count > 0)
                        {
                            m_pPanoramaBtn.enabled = true;
                            m_pPanoramaMask.SetActive(false);
                        }
                    }
                    else if (preUIData.code.Equals("1002"))
                    {
                        Debug.LogError("户型详情暂无数据：" + _id);
                    }

                    else if (preUIData.code.Equals("1007") || preUIData.code.Equals("1008") || preUIData.code.Equals("1009"))
                    {
                        // Codes 1007, 1008 and 1009 all open the shared re-login dialog.
                        UIReLoginDialog.instance.Show();
                    }

                    else
                    {
                        Debug.LogError("未知消息（户型详情）：" + preUIData.code);
                    }
                }
                catch (Exception e)
                {
                    // Parse errors are caught here and only logged, so a bad reply leaves the
                    // details null.
                    Debug.LogError(e.ToString());
                }

            }
        }
        #endregion
    }
}
