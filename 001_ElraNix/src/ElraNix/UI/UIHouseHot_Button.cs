/*
 * Shows one house in a list, by name, area and image, and opens that house's details when the
 * button is clicked. SetHouseDeta or SetUIData must supply m_pHouseData before Start runs, because
 * Start fills the label and image from it. A click clears the current selection and starts a
 * coroutine. The coroutine posts the user id, token and house id, then acts on the reply code. For
 * code 1001 it stores the details in UserConfig and the local database, hands them to DownHouse
 * and sets the 3D view mode. Every other reply hides the loading indicator, and some codes also
 * ask the user to log in again.
 */
using System.Collections;
using System;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using BestHTTP;
using ElraNix.Data;
using ElraNix.DataNotConfuser;
using ElraNix.DownLoard;
using ElraNix;

namespace ElraNix.UI
{
    public class UIHouseHot_Button : UIInterface
    {
        [SerializeField]
        LoaderImage m_pRoom_Image;
        [SerializeField]
        private Text m_pRoomInfo_Text;

        private GameObject m_pBelongPageObj;

        protected HouseBaseData m_pHouseData;

        void Start()
        {
            SetHouse_Group();
        }

        public void Click_House_Button()
        {
            // The selection and view mode are cleared first, so a request that fails leaves
            // neither pointing at an earlier house. Only the 1001 branch sets them again.
            UserConfig.selectHouseDetailsData = null;
            UserConfig.loadViewMode = ViewMode.No;
            this.StopCoroutine(DownAndLoadHouseDataThread(m_pHouseData.house_id));
            this.StartCoroutine(DownAndLoadHouseDataThread(m_pHouseData.house_id));
        }

        /**
         * 设置户型数据
         */
        public void SetHouseDeta(HouseBaseData houseDeta)
        {
            this.m_pHouseData = houseDeta;
        }

        public override void SetUIData(UIData _data)
        {
            // A null _data also fails this type test, so it is logged and ignored.
            if (!(_data is HouseBaseData))
            {
                Debug.LogError("_data type is not HouseDetails!");
                return;
            }
            this.m_pHouseData = (_data as HouseBaseData);
        }


        void SetHouse_Group()
        {
            // With name "A" and area 89, the label reads "A", then "\n\r", then "89平", which puts
            // the area on its own line.
            m_pRoomInfo_Text.text = m_pHouseData.name + "\n\r" + m_pHouseData.area + "平";
            m_pRoom_Image.loadImage(UrlManager.GetImageUrl(m_pHouseData.img_house));
        }

        public void SetBelonePage(GameObject curPag)
        {
            m_pBelongPageObj = curPag;
        }

        IEnumerator DownAndLoadHouseDataThread(string _id)
        {
            Debug.Log("Inside DownAndLoadHouseDataThread!!!!");
            // Every branch that ends the request balances this Load with UnLoad, except the success
            // branch, which leaves the loader to the download-and-open path.
            SysLoad.instance.Load();
            HTTPRequest request = new HTTPRequest(new Uri(UrlManager.GetHouseDetailsUrl()), HTTPMethods.Post);
            request.AddField("user_id", UserConfig.userData.data.user_id);
            request.AddField("token", UserConfig.userData.data.token);
            request.AddField("house_id", _id);
            request.Send();
            yield return request;
            // A request with no response, for example after a connection failure, leaves _result
            // null. The final else then hides the loader.
            string _result = request.Response != null ? request.Response.DataAsText : null;
            Debug.Log("URL: " + UrlManager.GetHouseDetailsUrl() + ", result: " + _result);
            if (_result != null)
            {
                try
                {
                    // The reply is parsed once only to read its code. It is parsed again as the
                    // full details type only when the code is 1001.
                    PreUIData pre = JsonMapper.ToObject<PreUIData>(_result);
                    if (pre.code.Equals("1000"))
                    {
                        Debug.LogError("Error Info in HomeDetailsUI!");
                        SysLoad.instance.UnLoad();
                    }
                    else if (pre.code.Equals("1001"))
                    {
                        HouseDetailsJson houseDetailsJson = JsonMapper.ToObject<HouseDetailsJson>(_result);
                        // The cover sent with the details is replaced by this button's list image.
                        // The cover is written to the database record below, so it goes with the
                        // record.
                        houseDetailsJson.data.cover = m_pHouseData.img_house;
                        UserConfig.selectHouseDetailsData = houseDetailsJson.data;
                        if (houseDetailsJson.data.cover == null)
                        {
                            Debug.LogError("this null");
                        }
                        
                        // The details are serialized back to JSON and stored under their house id,
                        // so a stored house can be read locally later.
                        DBManager.instance.UpdateHouseData(new DB_Table_HouseData() { id = houseDetailsJson.data.house_mes.house_id, jsondata = JsonMapper.ToJson(houseDetailsJson.data) });//更新本地有的不去下载
                        DBManager.instance.Update_BrowseHouseDataTime(houseDetailsJson.data.house_mes.house_id);//记录浏览历史
                        DownHouse.DownHouseData(houseDetailsJson.data, false, false, true);//处理后跳转 自动进入VR
                        // The view mode is set only after DownHouse has been handed the data, and
                        // only on success.
                        UserConfig.loadViewMode = ViewMode.D3;
                    }
                    else if (pre.code.Equals("1002"))
                    {
                        SysLoad.instance.UnLoad();
                    }
                    else if (pre.code.Equals("1007") || pre.code.Equals("1008") || pre.code.Equals("1009"))
                    {
                        SysLoad.instance.UnLoad();
                        UIReLoginDialog.instance.Show();
                    }
                    else
                    {
                        Debug.LogError("未知消息：" + pre.code);
                        SysLoad.instance.UnLoad();
                    }
                }
                catch (Exception ex)
                {
                    Debug.LogError(ex.ToString());
                    SysLoad.instance.UnLoad();
                }
            }
            else
            {
                SysLoad.instance.UnLoad();
            }
            yield return null;
        }
    }
}
