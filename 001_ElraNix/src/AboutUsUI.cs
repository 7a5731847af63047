/*
 * Shows the app version on the about screen. When the static update fields say a newer release
 * exists, it also shows an update panel whose button opens the update URL and quits the app. Start
 * and OnEnable both refresh the panel from m_bHaveNewUpdateVersion, so a flag set while the screen
 * is hidden shows up on the next activation.
 */
using PelteVio;
using UnityEngine;
using UnityEngine.UI;
public class AboutUsUI : MonoBehaviour {
    public Button gobackBtn;
    public Text versionTxt;

    //检测到更新的版本信息
    public static bool m_bHaveNewUpdateVersion = false;
    public static string m_sNewVersionId = "";
    public static string m_sUpdateUrl = "";

    [SerializeField]
    private GameObject m_pUpdateInfoPanel;
    [SerializeField]
    private Text m_pUpdateInfoTxt;
    [SerializeField]
    private Button m_pUpdateButton;

    void Start() {
        gobackBtn.onClick.AddListener(goback);
        versionTxt.text = StaticFunctionList.VersionCode+" 正式版";
        if (m_pUpdateButton != null) {
            m_pUpdateButton.onClick.AddListener(OnClickUpdate);
        }
        if (m_bHaveNewUpdateVersion) {
            m_pUpdateInfoTxt.text = string.Format("检测到新版本 V{0}", m_sNewVersionId);
            m_pUpdateInfoPanel.SetActive(true);
        } else {
            m_pUpdateInfoPanel.SetActive(false);
        }      
    }

    private void OnEnable() {
        if (m_bHaveNewUpdateVersion) {
            m_pUpdateInfoTxt.text = string.Format("检测到新版本 V{0}", m_sNewVersionId);
            m_pUpdateInfoPanel.SetActive(true);
        } else {
            m_pUpdateInfoPanel.SetActive(false);
        }
    }

    public void goback() {
        UIManager.Instance.getInterfaceBack(gameObject);
        Debug.Log("goback!!!");
    }

    private void OnClickUpdate() {
        // With no update recorded a click does nothing; otherwise the app quits right after
        // passing the URL to the system.
        if (m_bHaveNewUpdateVersion) {
            Application.OpenURL(m_sUpdateUrl);
            Application.Quit();
        }
    }
}
