/*
 * A login screen that restores saved credentials from PlayerPrefs on start, posts the typed user
 * name and password to the login URL, and reacts to the server's result code. On success it stores
 * the parsed LoginData in UserConfig, moves to the start scene, saves the auto-login choice and
 * asks DBManager to configure its data. The register and forgot-password buttons open the same
 * UIRegistered panel in different modes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BestHTTP;
using LitJson;
using ElraNix.Data;
using ElraNix.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using ElraNix.DataNotConfuser;

public class UILogin : UIInterface
{
    [SerializeField] private InputField m_pUserName;
    [SerializeField] private InputField m_pUserPassWorld;
    [SerializeField] private Text m_pUserNamePrompt;
    [SerializeField] private Text m_pUserPassWorldPrompt;
    [SerializeField] private Toggle m_pAutoLoginToggle;
    [SerializeField] private UIRegistered m_pRegistered;

    private void Start()
    {
        Init();
    }

    private void Update()
    {
        
    }

    public void Click_Login_Button()
    {
        StartCoroutine(Login());
    }

    public void Click_Registered_Button()
    {
        m_pRegistered.Show(true);
    }

    public void Click_ForgotPassword_Button()
    {
        m_pRegistered.Show(false);
    }

    public void ClosePrompt()
    {
        m_pUserNamePrompt.gameObject.SetActive(false);
        m_pUserPassWorldPrompt.gameObject.SetActive(false);
    }

    public override void SetUIData(UIData _data)
    {
    }

    private void Init()
    {
        // There are three cases. If the auto-login flag is "true", both fields are filled and
        // login starts at once. If the flag is present but not "true", whichever of user name and
        // password is saved gets filled. If there is no flag, only the user name is filled. Any
        // exception is logged and the screen is left as it is.
        try
        {
            if (PlayerPrefs.HasKey("IsAutoLogin"))
            {
                if (PlayerPrefs.GetString("IsAutoLogin").Equals("true"))
                {
                    m_pAutoLoginToggle.isOn = true;             
                    m_pUserName.text = PlayerPrefs.GetString("UserName");
                    m_pUserPassWorld.text = PlayerPrefs.GetString("Password");
                    StartCoroutine(Login());
                }
                else
                {
                    m_pAutoLoginToggle.isOn = false;
                    if (PlayerPrefs.HasKey("UserName"))
                    {
                        m_pUserName.text = PlayerPrefs.GetString("UserName");
                        if (PlayerPrefs.HasKey("Password"))
                        {
                            m_pUserPassWorld.text = PlayerPrefs.GetString("Password");
                        }
                    }
                }
            }
            else
            {
                if (PlayerPrefs.HasKey("UserName"))
                {
                    m_pUserName.text = PlayerPrefs.GetString("UserName");

                }
                
            }
            
        }
        catch (Exception e)
        {
            Debug.LogError(e.ToString());
        }

    }

    private void SaveAutoLoginState()
    {
        // This runs only after a successful login. The password is kept only while auto-login is
        // ticked and is deleted otherwise; the user name is saved in both cases.
        if (m_pAutoLoginToggle.isOn)
        {
            PlayerPrefs.SetString("IsAutoLogin", "true");
            PlayerPrefs.SetString("UserName" , m_pUserName.text.Trim());
            PlayerPrefs.SetString("Password" , m_pUserPassWorld.text.Trim());
        }
        else
        {
            PlayerPrefs.SetString("UserName", m_pUserName.text.Trim());
            PlayerPrefs.DeleteKey("Password");
            PlayerPrefs.SetString("IsAutoLogin", "false");
        }
        
    }

    private void ClearInputUserInfo()
    {
        m_pUserName.text = "";
        m_pUserNamePrompt.gameObject.SetActive(false);
        m_pUserPassWorld.text = "";
        m_pUserPassWorldPrompt.gameObject.SetActive(false);
    }

    IEnumerator Login()
    {
        // Both fields are trimmed before sending.
        HTTPRequest loginRequest = new HTTPRequest(new Uri(UrlManager.GetLoginUrl()), HTTPMethods.Post);
        loginRequest.AddField("user_name", m_pUserName.text.Trim());
        loginRequest.AddField("password", m_pUserPassWorld.text.Trim());
        loginRequest.Send();
        // Yielding the request suspends this coroutine until BestHTTP finishes it. A missing
        // response leaves data null and shows the network-error dialog.
        yield return StartCoroutine(loginRequest);

        string data = loginRequest.Response != null ? loginRequest.Response.DataAsText : null;

        if (data != null)
        {
            try
            {
                PreUIData _predata = JsonMapper.ToObject<PreUIData>(data);

                // Code 1000 is only logged, 1001 means success, 1002 shows the password prompt and
                // 1003 the user-name prompt; any other code does nothing. A parse failure or a
                // null code ends in the catch and is only logged.
                if (_predata.code.Equals("1000"))
                {
                    Debug.LogError("参数错误");
                }
                else if (_predata.code.Equals("1001"))
                {
                    UserConfig.userData = JsonMapper.ToObject<LoginData>(data);

                    // The trimmed password typed here overrides whatever the response held in that
                    // field.
                    UserConfig.userData.data.password = m_pUserPassWorld.text.Trim();

                    SysSceneManager.GoToStartScene();
                    
                    // Preferences are written only on this success path, after the scene switch is
                    // requested and before DBManager is configured.
                    SaveAutoLoginState();


                    DBManager.instance.ConfigData();
                }
                else if (_predata.code.Equals("1002"))
                {
                    m_pUserPassWorldPrompt.gameObject.SetActive(true);
                }
                else if (_predata.code.Equals("1003"))
                {
                    m_pUserNamePrompt.gameObject.SetActive(true);
                }
            }
            catch (Exception e)
            {
                Debug.LogError("Exception: " + e.ToString());
            }
        }
        else
        {
            UIMessageShowDialog.instance.Show("网络连接错误！");
        }

        yield return null;
    }
}
