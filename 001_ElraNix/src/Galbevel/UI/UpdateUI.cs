/*
 * Drives the new-version dialog. SetData fills the notice text and download URL, then chooses
 * forced or optional mode by comparing the app version with the server's. In forced mode the
 * cancel button quits the app. In optional mode it records the offered version in PlayerPrefs and
 * closes the dialog. The update button, wired in Start, opens the stored URL and then kills the
 * process.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Galbevel.UI
{
    public class UpdateUI : MonoBehaviour
    {
        public UpdateUI() {}
        /// <summary>
        /// Set only by SetData, trimmed of surrounding whitespace.
        /// </summary>
        private string m_sUpdateUrl = null;
        [SerializeField]
        private Button m_pCancelButton;
        [SerializeField]
        private Button m_pUpdateButton;
        [SerializeField]
        private Text m_pNoticeText;
        [SerializeField]
        private Text m_pCancelButtonText;


        public void Start()
        {
            m_pUpdateButton.onClick.AddListener(OnClickedUpdateUI);
        }



        public void SetData(Galbevel.Data.UpdateData _data)
        {
            // A null payload closes the dialog without showing anything.
            if(_data == null)
            {
                QuitCurrentUI();
            }
            else
            {
                m_pNoticeText.text = string.Format("检测到新版本V {0}，是否立即更新",_data.data.version_number);
                m_sUpdateUrl = _data.data.url.Trim();

                if (IsForceUpdate(StaticFunctionList.VersionCode, _data.data.version_number))
                {
                    ForceUpdateFunc();
                }
                else
                {
                    SelectedUpdateFunc(_data);
                }
            }
        }

        /// <summary>
        /// Parses both strings as invariant-culture floats, multiplies by 10 and truncates to int,
        /// so only the first decimal digit counts. For example, "2.3" against "2.4" gives 23
        /// against 24, which forces an update, while "2.31" against "2.35" gives 23 and 23, which
        /// does not. Any difference forces, whether the server is higher or lower. A string that is
        /// not a number makes float.Parse throw.
        /// </summary>
        public static bool IsForceUpdate(string _current,string _server)
        {
            Debug.LogError("Version _current: " + _current + " ,_server: " + _server);

            float m_fCurrent = float.Parse(_current, CultureInfo.InvariantCulture);
            float m_fServer = float.Parse(_server, CultureInfo.InvariantCulture);

            Debug.LogError("m_fCurrent: " + m_fCurrent + ", m_fServer: "+m_fServer);

            float scaledCurrent = (m_fCurrent * 10);
            float scaledServer = (m_fServer * 10);
            int currentCode = (int)scaledCurrent;
            int serverCode = (int)scaledServer;

            Debug.LogError("a: " + currentCode + " ,b: " + serverCode);

            return (currentCode != serverCode) ? true : false; //如果不一致
        }

        private static void TestFunction()
        {
            float value = 2.3f;
            float scaled = value * 10;
            Debug.LogError("b:" + scaled);
            int truncated = (int)scaled;
            Debug.LogError("c: " + truncated);
        }

        private void ForceUpdateFunc()
        {
            {
                m_pCancelButtonText.text = "退出";

                // RemoveAllListeners drops listeners added by earlier SetData calls, so the
                // buttons do not stack; it does not remove listeners set in the Inspector.
                m_pCancelButton.onClick.RemoveAllListeners();
                m_pCancelButton.onClick.AddListener(QuitApplication);
            }
        }

        private void SelectedUpdateFunc(Data.UpdateData _data)
        {
            m_pCancelButtonText.text = "取消";
            {
                // Stores the offered version under the key "CurrentNoticeVersion" when the update
                // is optional.
                PlayerPrefs.SetString("CurrentNoticeVersion", _data.data.version_number);
                m_pCancelButton.onClick.RemoveAllListeners();
                m_pCancelButton.onClick.AddListener(QuitCurrentUI);
            }
        }

        /// <summary>
        /// Loads the main menu view under MainUI's menu root when the manager exists, then hides
        /// this object and destroys it by its registered name.
        /// </summary>
        private void QuitCurrentUI()
        {
            if(PelteVio.GalbevelUIManager.Instance != null)
            {
                if(MainUI.instance.Main_menu_UI != null)
                {
                    PelteVio.GalbevelUIManager.Instance.LoadUI("MainMenuScrollerView", MainUI.instance.Main_menu_UI.transform);
                }
            }

            gameObject.SetActive(false);
            PelteVio.GalbevelUIManager.Instance.DestoryUI("update_dialog_UI");
        }

        private void OnClickedUpdateUI()
        {
            Application.OpenURL(m_sUpdateUrl);
            // The process is killed right after opening the URL, so the app does not keep running
            // behind the download page.
            System.Diagnostics.Process.GetCurrentProcess().Kill();
        }

        private void QuitApplication()
        {
            Application.Quit();
        }
    }
}
