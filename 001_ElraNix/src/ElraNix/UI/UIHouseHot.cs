/*
 * Shows the hot-layouts list with a per-session cache. While the static cache is empty, each
 * instance that wakes posts a request for page 0 with page_num 100. A 1001 response is parsed,
 * stored in both the instance and static fields, and drawn. After that, new instances draw the
 * cached list without a request. Codes 1007 to 1009 open the relogin dialog, and other codes are
 * logged.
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

namespace ElraNix.UI
{
    public class UIHouseHot : UIHouseList
    {
        public GameObject m_pScanCode;
    
        //热门户型
        private static HouseListData s_vListData = null;
    
        private void Awake()
        {
            // The static cache is filled only by a 1001 response, so until one arrives every new
            // instance loads again.
            if (s_vListData == null)
            {
                StartCoroutine(LoadDataThread());
            }
            else
            {
                m_vListData = s_vListData;
                // The cached list is reused as is; the network is not asked again.
                SetUIData(m_vListData);
            }
        }

        public void Click_ScanCode()
        {
            UIMainSwitch.instance.GotoScanCode(this);
        }

        public void Click_More()
        {
            UIMainSwitchDialog.instance.Show();
        }

        public override void SetUIData(UIData _data)
        {
            // Null fails this type test, so the 1002 branch's SetUIData(null) only logs this error
            // and leaves the grid unchanged.
            if (!(_data is HouseListData))
            {
                Debug.LogError("_data type is not HouseDetails!");
                return;
            }
            // The argument itself is not drawn; Init_HouseUI reads m_vListData, which the callers
            // set beforehand.
            Init_HouseUI();
        }

        protected override string GetLoadUrl()
        {
            return UrlManager.GetDesignListUrl();
        }

        /// <summary>
        /// Same as the base version but for UIHouseHot_Button rows, and it expects m_vListData to
        /// be set, which both callers ensure.
        /// </summary>
        protected override void Init_HouseUI()
        {
            GameObject cell;
            UIHouseHot_Button button;

            UIHouseHot_Button[] oldRows = m_pViewGrid.GetComponentsInChildren<UIHouseHot_Button>();
            foreach (UIHouseHot_Button oldRow in oldRows)
            {
                Destroy(oldRow.gameObject);
            }

            foreach (HouseBaseData house in m_vListData.data.list)
            {
                cell = Instantiate(m_pPreUIHouseData);
                cell.transform.SetParent(m_pViewGrid.transform);
                cell.GetComponent<RectTransform>().localScale = Vector3.one;
                button = cell.GetComponent<UIHouseHot_Button>();
                button.SetHouseDeta(house);
                button.SetBelonePage(this.gameObject);
            }
        }

        protected override IEnumerator LoadDataThread()
        {
            HTTPRequest _request;
            string _sText;

            _request = new HTTPRequest(new Uri(GetLoadUrl()), HTTPMethods.Post);
            _request.AddField("user_id", UserConfig.userData.data.user_id);
            _request.AddField("page_num", "100");
            _request.AddField("page", "0");
            _request.AddField("search_name", "");
            _request.AddField("search_style", "");
            _request.AddField("token", UserConfig.userData.data.token);
            _request.Send();
            // The request is itself an enumerator, so yielding on it waits until the response has
            // arrived.
            yield return StartCoroutine(_request);

            _sText = _request.Response.DataAsText;
            if (_sText != null)
            {
                //解析数据
                try
                {
                    PreUIData preUIData = JsonMapper.ToObject<PreUIData>(_sText);
                    // Code 1000 is accepted without action, so the grid keeps whatever it showed
                    // before.
                    if (preUIData.code.Equals("1000")) { }
                    else if (preUIData.code.Equals("1001"))
                    {
                        m_vListData = JsonMapper.ToObject<HouseListData>(_sText);
                        // Only this branch fills the static cache that later Awake calls reuse.
                        s_vListData = m_vListData;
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
                        Debug.LogError("未知消息（热门户型）：" + preUIData.code );
                    }
                }
                catch (Exception e)
                {
                    Debug.LogError(e.ToString());
                }
            }
            yield return null;
        }
    }
}
