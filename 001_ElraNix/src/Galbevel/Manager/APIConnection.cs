/*
 * Asks the server whether the app needs an update, then opens either the update dialog or the main
 * menu. CheckUpdateVersion posts the running version and reads a reply code. For an update reply
 * it calls CheckAppVersion, which records the new version's details on AboutUsUI and keeps a
 * notice version in PlayerPrefs to decide whether to show the dialog. A stored app version that is
 * missing or differs from the running one also forces the dialog. m_bIsNotConnectInternet tells
 * whether the last check got no response.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.CompilerServices;
using Galbevel.Data;
using Galbevel.UI;
using UnityEngine;
using UnityEngine.UI;
using BestHTTP;
using PelteVio;


namespace Galbevel.Manager
{
    /// <summary>
    /// This class connect between the localdata and server.
    /// This class is help to get new value from server to update localdata.
    /// API,用于和服务器交互
    /// </summary>
    public class APIConnection : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake.
        /// </summary>
        public static APIConnection instance;

        /// <summary>
        /// Cleared at the start of each check and set only when the request gets no response.
        /// </summary>
        public bool m_bIsNotConnectInternet = false;
        /// <summary>
        /// 检查更新并获取公告
        /// </summary>
        public IEnumerator CheckUpdateVersion()
        {
            m_bIsNotConnectInternet = false;
            string url = StaticFunctionList.GetAppUpdateUrl();

            Debug.Log("GetAppUpdateUrl: " + url);


            // POST with the form fields version_number, holding the running version, and type set
            // to 1.
            HTTPRequest request = new HTTPRequest(new Uri(url), HTTPMethods.Post);
            //添加访问参数
           request.AddField("version_number", StaticFunctionList.VersionCode);
           request.AddField("type", "1");
            //向服务器发送请求
            request.Send();
            yield return StartCoroutine(request);
            // With no response only the flag is set; neither the menu nor the dialog opens.
            if (request.Response == null)
            {
                Debug.LogError("Check Update,but no result! ");
                m_bIsNotConnectInternet = true;
            }
            else
            {
                string ret = request.Response.DataAsText;

                Debug.Log("URL: " + url + " , Result: " + ret);
                if (ret != null)
                {
                    try
                    {
                        PreUIData baseData = LitJson.JsonMapper.ToObject<PreUIData>(ret);
                        // 1000 opens nothing.
                        if (baseData.code.Equals("1000"))
                        {
						//验证失败

						}
						else if (baseData.code.Equals("1001"))
						{
                            // Records the running version, so a later update reply compares
                            // against it.
                            UnityEngine.PlayerPrefs.SetString("CurrentAppVersion", StaticFunctionList.VersionCode);
                            if (GalbevelUIManager.Instance != null)
                            {
                                if (MainUI.instance.Main_menu_UI != null)
                                {
                                    // Loads the main menu view under Main_menu_UI and makes it the
                                    // first child, so it is drawn behind that parent's other
                                    // children.
                                    GameObject homepageMain = GalbevelUIManager.Instance.LoadUI("MainMenuScrollerView", MainUI.instance.Main_menu_UI.transform);
                                    homepageMain.transform.SetAsFirstSibling();
                                }

                            }
						}
						else if (baseData.code.Equals("1002"))
						{
                        //进行版本更新
                       UpdateData updateData  = LitJson.JsonMapper.ToObject<UpdateData>(ret);
                            // Called before the check below, so its AboutUsUI writes happen on
                            // every update reply, even when the dialog is forced anyway.
                            bool bIsForceUpdate = CheckAppVersion(updateData);

                            //如果更新描述版列表里面不包含本应用的版本，则需要弹窗提示
                            if (UnityEngine.PlayerPrefs.HasKey("CurrentAppVersion"))
                            {
                                // A running version that differs from the stored one forces the
                                // dialog: with 1.2 stored and 1.3 running, 1.3 is stored and the
                                // dialog shows.
                                if (!UnityEngine.PlayerPrefs.GetString("CurrentAppVersion").Equals(StaticFunctionList.VersionCode))
                                {
                                    UnityEngine.PlayerPrefs.SetString("CurrentAppVersion", StaticFunctionList.VersionCode);
                                    bIsForceUpdate = true;
                                }
                            }
                            else
                            {
                                // No version stored yet: store the running one and force the
                                // dialog.
                                UnityEngine.PlayerPrefs.SetString("CurrentAppVersion", StaticFunctionList.VersionCode);
                                bIsForceUpdate = true;
                            }

                            if (bIsForceUpdate)
                            {
                                //进行版本更新
                                GameObject _updateUI = GalbevelUIManager.Instance.LoadUI("update_dialog_UI", UIManager.Instance.m_pVerticalCanvas.transform);
                                if (_updateUI != null)
                                {
                                    _updateUI.SetActive(true);
                                    UpdateUI _updateUIInfo = _updateUI.GetComponent<UpdateUI>();
                                    if (_updateUIInfo != null)
                                    {
                                        _updateUIInfo.SetData(updateData);
                                    }
                                    
                                }
                            }
                            else
                            {
                                if (GalbevelUIManager.Instance != null)
                                {
                                    if (MainUI.instance.Main_menu_UI != null)
                                    {
                                        GameObject homepageMain = GalbevelUIManager.Instance.LoadUI("MainMenuScrollerView", MainUI.instance.Main_menu_UI.transform);
                                        homepageMain.transform.SetAsFirstSibling();
                                    }
                                }
                            }
                        }
						else
						{
                            // Any other code, a parse error or a null body falls back to the main
                            // menu.
                            if (GalbevelUIManager.Instance != null)
                            {
                                if (MainUI.instance.Main_menu_UI != null)
                                {
                                    GameObject homepageMain = GalbevelUIManager.Instance.LoadUI("MainMenuScrollerView", MainUI.instance.Main_menu_UI.transform);
                                    homepageMain.transform.SetAsFirstSibling();
                                }
                            }
                        }


                    }
                    catch (Exception e)
                    {
                        Debug.LogError(e.ToString());
                        Debug.LogError("Result: " + ret);

                        if (GalbevelUIManager.Instance != null)
                        {
                            if (MainUI.instance.Main_menu_UI != null)
                            {
                                GameObject homepageMain = GalbevelUIManager.Instance.LoadUI("MainMenuScrollerView", MainUI.instance.Main_menu_UI.transform);
                                homepageMain.transform.SetAsFirstSibling();
                            }
                        }
                    }
                }
                else
                {
                    Debug.LogError("Check Update,but no result! ");


                    if (GalbevelUIManager.Instance != null)
                    {
                        if (MainUI.instance.Main_menu_UI != null)
                        {
                            GameObject homepageMain = GalbevelUIManager.Instance.LoadUI("MainMenuScrollerView", MainUI.instance.Main_menu_UI.transform);
                            homepageMain.transform.SetAsFirstSibling();
                        }
                    }
                }
            }
            yield break;
        }


        /// <summary>
        /// 检查版本信息
        /// </summary>
        /// <param name="_updateData"></param>
        /// <returns></returns>
        bool CheckAppVersion(UpdateData _updateData)
        {

            // Set on every update reply, before any version comparison.
            AboutUsUI.m_bHaveNewUpdateVersion = true;
            AboutUsUI.m_sNewVersionId = _updateData.data.version_number;
            AboutUsUI.m_sUpdateUrl= _updateData.data.url;

            //检查版本（小于服务器上的版本则需要更新）
            if (UpdateUI.IsForceUpdate(StaticFunctionList.VersionCode ,_updateData.data.version_number))
            {
                return true;
            }
            else
            {
                if(PlayerPrefs.HasKey("CurrentNoticeVersion"))
                {
                    string currentVersion = PlayerPrefs.GetString("CurrentNoticeVersion");
                    // float.Parse reads the point as the decimal point whatever the device's culture,
                    // and throws on strings such as "1.2.3"; the exception is caught by the caller's
                    // catch block.
                    float currentVersionNum = float.Parse(currentVersion, CultureInfo.InvariantCulture);

                    //和应用的实际版本号比较
                    float realCurrentVersionNum=float.Parse(StaticFunctionList.VersionCode, CultureInfo.InvariantCulture);

                    // Raises the stored notice version to the running version when it is lower.
                    if(currentVersionNum<realCurrentVersionNum)
                    {
                        PlayerPrefs.SetString("CurrentNoticeVersion",StaticFunctionList.VersionCode);
                        currentVersionNum=realCurrentVersionNum;
                    }
                    float newVersionNum = float.Parse(_updateData.data.version_number, CultureInfo.InvariantCulture);
                    // Returns true only while the server version is above the stored notice
                    // version. With 1.2 stored, 1.3 running and 1.3 on the server, the stored
                    // value rises to 1.3 and the result is false. With 1.3 stored and 1.4 on the
                    // server, the result is true. Nothing here stores the server version, so the
                    // same answer comes back on every check.
                    if(currentVersionNum>=newVersionNum)
                    {
                        return false;
                    }
                    else
                    {
                        return true;
                    }
                     
                }
                else
                {
                    // First check: store the running version and report true.
                    PlayerPrefs.SetString("CurrentNoticeVersion", StaticFunctionList.VersionCode);
                    return true;

                }

            }

        }






        public void Awake()
        {
            // Makes this component reachable through the static instance.
            instance = this;
        }
    }
}
