/*
 * Lists the user's houses under one of two tabs and deletes entries on request. m_nType selects
 * the tab: GetLoadUrl and RemoveAndRefresh both branch on it, and the tab handlers set it, swap
 * the two label colours and restart LoadDataThread. LoadDataThread reads the reply code, and on
 * success it stores the parsed HouseListData in m_vListData and hands it to SetUIData, which
 * clears the old rows before building new ones. A successful delete reloads the list the same way.
 */
using System.Collections;
using BestHTTP;
using LitJson;
using ElraNix.Data;
using ElraNix.DataNotConfuser;
using UnityEngine;
using UnityEngine.UI;

namespace ElraNix.UI
{
    /// <summary>
    /// 我的样板间 或 设计
    /// 2017年6月3日 修改为 我的样板间 和 设计
    /// </summary>
    public class UIMyDocments : UIHouseList
    {
        [SerializeField] Text m_pDesignText;
        [SerializeField] Text m_pExHouse;

        /// 1：我的样板间 2：设计
        private int m_nType = 1;


        private void Awake()
        {
            // The back key runs the same handler as the back button.
            FrameWork.Sys.SysInput.instance.DownBack += Click_Back;
        }

        // Use this for initialization
        void Start()
        {
            StartCoroutine(LoadDataThread());
        }


        #region ButtonEvent
        public void Click_Design()
        {
            // The type is set before the reload because LoadDataThread picks its URL from it
            // through GetLoadUrl.
            m_nType = 2;
            m_pExHouse.color = new Color(0.227f, 0.227f, 0.227f);
            m_pDesignText.color = new Color(0.376f, 0.569f, 0.039f);
            StartCoroutine(LoadDataThread());
        }

        public void Click_ExHouse()
        {
            m_nType = 1;
            m_pDesignText.color = new Color(0.227f, 0.227f, 0.227f);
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

        protected override string GetLoadUrl()
        {
            string url = null;
            // Type 1 gives the favour-list URL and type 2 the work-list URL; any other value logs
            // an error and returns null.
            if (m_nType == 1)
            {
                url = UrlManager.GetMyFavorDesignListUrl();
            }
            else if (m_nType == 2)
            {
                url = UrlManager.GetMyWorkListUrl();
            }
            else
            {
                Debug.LogError("请求错误");
            }
            return url;
        }

        #endregion
        #region UIData
        public override void SetUIData(UIData _data)
        {
            {//销毁所有旧UI
                // Rows are cleared before the null and type checks, so a null call, as
                // LoadDataThread makes for codes 1000 and 1002, leaves an empty grid.
                UIHouseBaseData[] oldRows = m_pViewGrid.GetComponentsInChildren<UIHouseBaseData>();
                for (int i = 0; i < oldRows.Length; i++)
                {
                    GameObject.Destroy(oldRows[i].gameObject);
                }
            }

            if (_data == null)
                return;
            if (!(_data is HouseListData))
            {
                Debug.LogError("_data type is not HouseListData!");
                return;
            }

            //初始化UI
            Init_HouseUI();
        }

        protected override IEnumerator LoadDataThread()
        {
            // Besides the user id and token from UserConfig, the body carries fixed paging, search
            // and type fields.
            HTTPRequest request = new HTTPRequest(new System.Uri(GetLoadUrl()), HTTPMethods.Post);
            request.AddField("user_id", UserConfig.userData.data.user_id);
            request.AddField("page_num", "100");
            request.AddField("page", "0");
            request.AddField("search", "");
            request.AddField("token", UserConfig.userData.data.token);
            request.AddField("type", "3");

            request.Send();
            // This waits for the HTTP exchange to end; with no response, result is null and the
            // current rows stay.
            yield return StartCoroutine(request);

            string result = request.Response != null ? request.Response.DataAsText : null;
            Debug.Log("LoadDataThread: " + GetLoadUrl() + " , Result: " + result);

            if (result != null)
            {
                try
                {
                    // PreUIData is parsed only to read the code; on 1001 the same text is parsed
                    // again as HouseListData. Codes 1007 to 1009 open the re-login dialog and any
                    // other code is only logged. Parse errors are caught and logged. In all of
                    // these cases the rows stay unchanged.
                    PreUIData jsonResult = JsonMapper.ToObject<PreUIData>(result);
                    if (jsonResult.code.Equals("1000"))
                    {
                        Debug.LogError("参数错误");
                        SetUIData(null);
                    }
                    else if (jsonResult.code.Equals("1001"))
                    {
                        m_vListData = JsonMapper.ToObject<HouseListData>(result);
                        SetUIData(m_vListData);
                    }
                    else if (jsonResult.code.Equals("1002"))
                    {
                        SetUIData(null);
                    }
                    else if (jsonResult.code.Equals("1007")
                          || jsonResult.code.Equals("1008")
                          || jsonResult.code.Equals("1009"))
                    {
                        UIReLoginDialog.instance.Show();
                    }
                    else
                    {
                        Debug.LogError("未知消息（我的样板间或设计）：" + jsonResult.code);
                    }
                }
                catch (System.Exception ex)
                {
                    Debug.LogError(ex.ToString());
                }
            }
        }

        protected override IEnumerator RemoveAndRefresh(string id)
        {
            // The dialog is shown before the request and hidden after the reply is handled,
            // whatever its code.
            UIDeleteDialog.instance.Show("正在删除");

            string url = "";
            // These are the same branches as GetLoadUrl, so a delete targets the tab currently
            // shown.
            if (m_nType == 1)
            {
                url = UrlManager.GetRemovePersonVirtualUrl();
            }
            else if (m_nType == 2)
            {
                url = UrlManager.GetRemoveWorkUrl();
            }
            else
            {
                Debug.LogError("error: " + m_nType);
                yield break;
            }

            HTTPRequest request = new HTTPRequest(new System.Uri(url), HTTPMethods.Post);
            request.AddField("user_id", UserConfig.userData.data.user_id);
            request.AddField("token", UserConfig.userData.data.token);
            request.AddField("house_ids", id);

            request.Send();
            yield return StartCoroutine(request);

            string result = request.Response != null ? request.Response.DataAsText : null;

            if (result != null)
            {
                try
                {
                    PreUIData jsonResult = JsonMapper.ToObject<PreUIData>(result);
                    // Only 1001 counts as success; the reload is started and not awaited, so the
                    // dialog closes before the new list arrives.
                    if (jsonResult.code.Equals("1001"))
                    {
                        StartCoroutine(LoadDataThread());
                    }
                    else if (jsonResult.code.Equals("1007")
                          || jsonResult.code.Equals("1008")
                          || jsonResult.code.Equals("1009"))
                    {
                        UIReLoginDialog.instance.Show();
                    }
                    else
                    {
                        Debug.LogError("未知消息（我的样板间或设计）：" + jsonResult.code);
                    }
                }
                catch (System.Exception ex)
                {
                    Debug.LogError(ex.ToString());
                }
            }
            UIDeleteDialog.instance.Hide();
        }

        #endregion


    }
}
