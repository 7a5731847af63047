/*
 * Shows the user's favourites, filtered by a type code that two tabs switch between. Start and
 * each tab click post a list request with the current type. A 1001 response is parsed and drawn,
 * while 1000, 1002 or a missing response clear the grid through SetUIData(null). Removing a
 * favourite posts the id and type to the delete endpoint. On 1001 it re-runs the matching tab
 * click, which reloads the list and resets the tab colours. Codes 1007 to 1009 open the relogin
 * dialog.
 */
using BestHTTP;
using FrameWork.Sys;
using LitJson;
using ElraNix.Data;
using ElraNix.DataNotConfuser;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace ElraNix.UI
{
    public class UIMyCollection : UIHouseList
    {
        [SerializeField]
        private Text m_pHouseText;
        [SerializeField]
        private Text m_pExHouse;

        /// <summary>
        /// Starts at "3", so the first load from Start fills the external-link tab.
        /// </summary>
        string m_sType = "3";//查询户型类别（1户型，2套图，3外链）


        private void Awake()
        {
            SysInput.instance.DownBack += Click_Back;
        }

        // Use this for initialization
        private void Start()
        {
            StartCoroutine(LoadDataThread());
        }

        public void Click_House()
        {
            m_sType = "1";
            // The selected tab's label turns green and the other dark grey; Click_ExHouse applies
            // the same pair in reverse.
            m_pExHouse.color = new Color(0.227f, 0.227f, 0.227f);
            m_pHouseText.color = new Color(0.376f, 0.569f, 0.039f);
            // Earlier loads are not stopped, so if two overlap, the grid shows whichever response
            // is processed last.
            StartCoroutine(LoadDataThread());
        }

        public void Click_ExHouse()
        {
            m_sType = "3";
            m_pHouseText.color = new Color(0.227f, 0.227f, 0.227f);
            m_pExHouse.color = new Color(0.376f, 0.569f, 0.039f);
            StartCoroutine(LoadDataThread());
        }

        public void Click_Back()
        {
            UIMainSwitch.instance.GotoMain(this);
        }

        public void Click_More()
        {
            UIMainSwitchDialog.instance.Show();
        }

        public override void SetUIData(UIData _data)
        {
            // Null passes this check on purpose: it is stored as the list, and Init_HouseUI then
            // clears the grid and draws nothing.
            if (_data != null && (!(_data is HouseListData)))
            {
                Debug.LogError("_data type is not HouseDetails!");
                return;
            }
            m_vListData = (HouseListData)_data;
            Init_HouseUI();
        }

        protected override string GetLoadUrl()
        {
            return UrlManager.GetFavorListUrl();
        }

        protected override IEnumerator LoadDataThread()
        {
            HTTPRequest _request;
            string _sText;

            _request = new HTTPRequest(new Uri(GetLoadUrl()), HTTPMethods.Post);
            _request.AddField("user_id", UserConfig.userData.data.user_id);
            _request.AddField("page_num", "100");
            _request.AddField("page", "0");
            _request.AddField("search", "");
            _request.AddField("token", UserConfig.userData.data.token);
            _request.AddField("type", m_sType);
            _request.Send();
            yield return StartCoroutine(_request);

            // A request that produced no response yields null text, which clears the list below.
            _sText = _request.Response != null ? _request.Response.DataAsText : null;
            if (_sText == null)
            {
                SetUIData(null);
            }
            else
            {
                //解析数据
                try
                {
                    PreUIData preUIData = JsonMapper.ToObject<PreUIData>(_sText);
                    if (preUIData.code.Equals("1000"))
                    {
                        SetUIData(null);
                    }
                    else if (preUIData.code.Equals("1001"))
                    {
                        m_vListData = JsonMapper.ToObject<HouseListData>(_sText);
                        SetUIData(m_vListData);
                    }
                    else if (preUIData.code.Equals("1002"))
                    {
                        SetUIData(null);
                    }
                    else if (preUIData.code.Equals("1007") || preUIData.code.Equals("1008") || preUIData.code.Equals("1009"))
                    {
                        UIReLoginDialog.instance.Show();
                    }
                    else
                    {
                        Debug.LogError("未知消息（我的收藏）："+preUIData.code );
                    }
                }
                catch (Exception e)
                {
                    Debug.LogError(e.ToString());
                }
                yield return null;
            }
        }

        /// <summary>
        /// The dialog opens before the request, and it is hidden after any outcome.
        /// </summary>
        protected override IEnumerator RemoveAndRefresh(string id)
        {
            UIDeleteDialog.instance.Show("取消收藏");
            string _sUrl = UrlManager.GetDeleteFavorUrl();
            HTTPRequest _request;
            string _sText;

            _request = new HTTPRequest(new Uri(_sUrl), HTTPMethods.Post);
            _request.AddField("user_id", UserConfig.userData.data.user_id);
            // The current tab's type is sent with the id, so deletion applies to the kind of
            // favourite currently listed.
            _request.AddField("type", m_sType);
            _request.AddField("id", id);
            _request.AddField("token", UserConfig.userData.data.token);
            _request.Send();
            yield return StartCoroutine(_request);

            _sText = _request.Response != null ? _request.Response.DataAsText : null;
            if (_sText != null)
            {
                //解析数据
                try
                {
                    PreUIData preUIData = JsonMapper.ToObject<PreUIData>(_sText);
                    if (preUIData.code.Equals("1001"))
                    {
                        // Reloads whichever tab is active; any other type value leaves the list as
                        // it is.
                        if (m_sType=="1")
                        {
                            Click_House();
                        }
                        else if (m_sType=="3")
                        {
                            Click_ExHouse();
                        }
                    }
                    else
                    {
                        Debug.LogError("取消收藏失败:" + _sText);
                    }
                }
                catch (Exception e)
                {
                    Debug.LogError(e.ToString());
                }
            }
            UIDeleteDialog.instance.Hide();
            yield return null;
        }
    }
}
