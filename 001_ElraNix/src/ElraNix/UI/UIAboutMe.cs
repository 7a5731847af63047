/*
 * Checks the server for a newer app version when this panel is enabled, and shows or hides the
 * update badge, button and version text. OnEnable starts LoadDataThread, which posts the current
 * version and user credentials, reads the reply code and stores the outcome in static fields. Once
 * a check has succeeded, later enables reuse those fields without a new request. ShowUpdateVersion
 * reads the same fields, and Click_UpdateVersion opens the stored download address.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using System;
using BestHTTP;
using ElraNix.Data;

namespace ElraNix.UI {
    public class UIAboutMe : UIInterface {

        [SerializeField]
        private GameObject m_pUpdataButton;

        [SerializeField]
        private GameObject m_pIsUpdata;
        [SerializeField]
        private Text m_pNewVersionText;

        /// <summary>
        /// Static, so it is shared by every instance. It becomes true only on reply codes 1001 and
        /// 1002. After a failed request, an exception or any other code it stays false, and the
        /// next enable sends the request again.
        /// </summary>
        private static bool s_bChecked = false;
        /// <summary>
        /// Set only on code 1002 when the reply carries data. It stays null after a 1001 reply,
        /// which keeps the update controls hidden.
        /// </summary>
        private static AppVersionData s_vAppVersion = null;

        public override void SetUIData(UIData _data) {
        }

        void Awake() {
            // Lets the system back input return to the main screen through Click_Back.
            FrameWork.Sys.SysInput.instance.DownBack += Click_Back;
        }

        void OnEnable() {
            // Runs on every enable, so each time the panel is shown the controls are refreshed
            // from the cached result or from a new check.
            StartCoroutine(LoadDataThread());
        }

        //UI上的点击事件
        public void Click_Back() {
            UIMainSwitch.instance.GotoMain(this);
        }

        //更新版本UI上的点击事件
        public void Click_UpdateVersion() {
            if (s_vAppVersion.url == null) {
                Debug.LogError("下载地址错误");
                return;
            }

            Application.OpenURL(s_vAppVersion.url);
        }

        void ShowUpdateVersion() {
            // Any difference from Application.version counts as new, not just a higher one. For
            // example, local "1.0.0" with server "1.0.1" shows "V 1.0.1", and so would server
            // "0.9.0".
            if (s_bChecked && s_vAppVersion != null && s_vAppVersion.version_number != Application.version) {
                m_pIsUpdata.SetActive(true);
                m_pUpdataButton.SetActive(true);
                m_pNewVersionText.gameObject.SetActive(true);
                m_pNewVersionText.text = "检测到新版本 V " + s_vAppVersion.version_number;
            } else {
                m_pIsUpdata.SetActive(false);
                m_pUpdataButton.SetActive(false);
                m_pNewVersionText.gameObject.SetActive(false);
            }
        }



        //加载UI数据
        IEnumerator LoadDataThread() {
            // A finished check skips the network and only redraws from the static fields.
            if (s_bChecked) {
                ShowUpdateVersion();
            } else {
                string asyncString;
                HTTPRequest asyncRequest;


                //更新版本
                asyncRequest = new HTTPRequest(new Uri(UrlManager.GetVersion()), HTTPMethods.Post);
                asyncRequest.AddField("version_number", Application.version);
                asyncRequest.AddField("type", "1");
                asyncRequest.AddField("token", DataNotConfuser.UserConfig.userData.data.token);
                asyncRequest.AddField("user_id", DataNotConfuser.UserConfig.userData.data.user_id);
                asyncRequest.Send();
                // The HTTPRequest is yielded as a coroutine, so the code continues only after the
                // request completes.
                yield return StartCoroutine(asyncRequest);
                // A missing response leaves asyncString null, so parsing is skipped and the
                // controls are hidden because nothing was checked.
                asyncString = asyncRequest.Response != null ? asyncRequest.Response.DataAsText : null;


                if (asyncString != null) {
                    try {

                        // The text is parsed first only for its code. The 1002 branch parses the
                        // same text again to get the version data.
                        PreUIData json = JsonMapper.ToObject<PreUIData>(asyncString);
                        if (json.code.Equals("1000")) {
                            Debug.LogError("版本更新参数错误");
                        }
                        else if (json.code.Equals("1001")) {
                            s_bChecked = true;
                        }
                        else if (json.code.Equals("1002")) {
                            s_bChecked = true;

                            AppVersionDataJson appJson = JsonMapper.ToObject<AppVersionDataJson>(asyncString);

                            if (appJson.data == null) {
                                Debug.LogError("未获取到版本数据");
                                // Leaves without redrawing. s_bChecked is already true, so the
                                // next enable shows the hidden state without asking again.
                                yield break;
                            }
                            s_vAppVersion = appJson.data;
                        }

                        //客户端登录                        
                        else if (json.code.Equals("1007") || json.code.Equals("1008") || json.code.Equals("1009")) {
                            //公用错误提示                    
                            UIReLoginDialog.instance.Show();
                            
                        }
                        else {
                            Debug.LogError("error->" + json.code);
                        }
                    }
                    catch (Exception e) {
                        Debug.LogError(e.ToString());
                    }
                }

                //更新显示
                ShowUpdateVersion();
                yield return null;

            }



        }

    }
}
