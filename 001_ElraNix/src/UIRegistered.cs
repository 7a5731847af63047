/*
 * A panel shared by sign-up and password reset. Show picks the mode, and the mode decides which
 * endpoint the submit button calls and which phone_type the code request sends. Each request posts
 * trimmed input fields through BestHTTP, parses the reply's code with LitJson, and maps it to a
 * dialog or, on success, to the confirmation plane. Closing that plane saves the phone number as
 * the login name and logs straight in with the new password. It uses the login screen's success
 * path but does not write the auto-login flag.
 */
using System;
using System.Collections;
using BestHTTP;
using LitJson;
using ElraNix.Data;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using ElraNix.DataNotConfuser;

public class UIRegistered : MonoBehaviour
{
    [SerializeField] private Text m_pTitle;
    [SerializeField] private Text m_pRegisteredText;
    [SerializeField] private Text m_pRegisteredBtnText;
    [SerializeField] private InputField m_pPreMobileIphone;
    [SerializeField] private InputField m_pMobileIphone;
    [SerializeField] private InputField m_pInputYzm;
    [SerializeField] private InputField m_pPassword;
    [SerializeField] private InputField m_pRePassword;
    [SerializeField] private GameObject m_pPlane;

    [SerializeField] private Image m_pContentTypePassWorld;
    [SerializeField] private Image m_pContentTypeStandard;

    [SerializeField] private GameObject m_pRegisteredOK_Plane;
    /// <summary>
    /// The mode flag set by Show is true for sign-up and false for password reset. It stays false
    /// until Show is first called.
    /// </summary>
    private bool m_bIsRegistered = false;

    public void Show(bool registered)
    {
        m_pRegisteredOK_Plane.SetActive(false);
        gameObject.SetActive(true);
        this.m_bIsRegistered = registered;
        // The extra plane is shown only in sign-up mode; the title and button text are switched to
        // match the mode.
        m_pPlane.SetActive(registered);

        if (registered)
        {
            m_pTitle.text = "注册";
            m_pRegisteredBtnText.text = "注册";
        }
        else
        {
            m_pTitle.text = "忘记密码";
            m_pRegisteredBtnText.text = "确认提交";
        }
    }

    public void Click_SendCode()
    {
        StartCoroutine(IERequestCode());
    }

    public void Click_Registered()
    {
        if (m_bIsRegistered)
            StartCoroutine(IERegistered());
        else
            StartCoroutine(IERegisteredPasswordBack());
    }

    public void Click_RegisteredClose()
    {
        // The phone number becomes the saved login name. The new password is stored only if
        // auto-login is already "true", and a missing flag counts as off, matching what the login
        // screen later restores.
        PlayerPrefs.SetString("UserName", m_pMobileIphone.text.Trim());
        if (PlayerPrefs.GetString("IsAutoLogin").Equals("true"))
            PlayerPrefs.SetString("Password", m_pPassword.text.Trim());
        else
            PlayerPrefs.DeleteKey("Password");
        m_pRegisteredOK_Plane.SetActive(false);
        StartCoroutine(IELogin());
    }

    public void Click_ContentTypePassWorld()
    {
        // Flips both password fields together between masked and plain text and swaps which icon
        // is visible. If the first field has any other content type, nothing is switched.
        if (m_pPassword.contentType == InputField.ContentType.Standard)
        {
            m_pPassword.contentType = InputField.ContentType.Password;
            m_pRePassword.contentType = InputField.ContentType.Password;

            m_pContentTypePassWorld.gameObject.SetActive(false);
            m_pContentTypeStandard.gameObject.SetActive(true);
        }
        else if (m_pPassword.contentType == InputField.ContentType.Password)
        {
            m_pPassword.contentType = InputField.ContentType.Standard;
            m_pRePassword.contentType = InputField.ContentType.Standard;

            m_pContentTypePassWorld.gameObject.SetActive(true);
            m_pContentTypeStandard.gameObject.SetActive(false);
        }

        // Deactivating and reactivating each field re-runs its enable handling, so the shown text
        // is redrawn with the new content type.
        m_pPassword.gameObject.SetActive(false);
        m_pPassword.gameObject.SetActive(true);

        m_pRePassword.gameObject.SetActive(false);
        m_pRePassword.gameObject.SetActive(true);
    }

    public void Click_BackButton()
    {
        gameObject.SetActive(false);
    }


	IEnumerator IERegisteredPasswordBack()
	{
		// Only IERequestCode ever sets this value, so clearing it here leaves it null after every
		// submit, whatever the outcome.
		UserConfig.resgistered = null;

		string _registerd_url = UrlManager.GetRegisteredPasswordBack();
		HTTPRequest _req = new HTTPRequest(new Uri(_registerd_url), HTTPMethods.Post);
		_req.AddField("mobile_phone", m_pMobileIphone.text.Trim());
		_req.AddField("input_yzm", m_pInputYzm.text.Trim());
		_req.AddField("password", m_pPassword.text.Trim());
		_req.AddField("re_password", m_pRePassword.text.Trim());

		_req.Send();
		yield return StartCoroutine(_req);


		string _data = _req.Response != null ? _req.Response.DataAsText : null;

		if (_data != null)
		{
			try
			{
				PreUIData _predata = JsonMapper.ToObject<PreUIData>(_data);

				// Codes 1000 to 1005 show the same messages as in sign-up, but 1006 is an error
				// here while it means success in IERegistered. 1007 is the only success and opens
				// the confirmation plane. Unknown codes do nothing, and parse errors are only
				// logged.
				if (_predata.code.Equals("1000"))
				{
					Debug.LogError("error: 参数错误");
					UIMessageShowDialog.instance.Show("参数不能为空");
				}
				else if (_predata.code.Equals("1001"))
				{

					UIMessageShowDialog.instance.Show("手机号码不匹配");

				}
				else if (_predata.code.Equals("1002"))
				{
					UIMessageShowDialog.instance.Show("验证码不能超过六位数字");

				}
				else if (_predata.code.Equals("1003"))
				{
					UIMessageShowDialog.instance.Show("验证码错误");

				}
				else if (_predata.code.Equals("1004"))
				{
					UIMessageShowDialog.instance.Show("验证码过期");

				}
				else if (_predata.code.Equals("1005"))
				{
					UIMessageShowDialog.instance.Show("两次输入密码不一致");

				}
				else if (_predata.code.Equals("1006"))
				{

					UIMessageShowDialog.instance.Show("手机号不存在");
				}
				else if (_predata.code.Equals("1007"))
				{
					m_pRegisteredOK_Plane.SetActive(true);
					m_pRegisteredText.text = "修改密码成功";

				}
				else if (_predata.code.Equals("1008"))
				{
					UIMessageShowDialog.instance.Show("操作失败");

				}
			}
			catch (Exception e)
			{
				Debug.LogError("throw exception: " + e);
			}
		}
		else
		{
			// With no response text, the generic failure dialog is shown rather than a
			// network-error message.
			UIMessageShowDialog.instance.Show("操作失败");
		}
	}

    IEnumerator IERegistered()
    {
        UserConfig.resgistered = null;

        // Posts the same four fields as the reset request, but to the sign-up URL.
        string _registerd_url = UrlManager.GetRegistered();
        HTTPRequest _req = new HTTPRequest(new Uri(_registerd_url), HTTPMethods.Post);
        _req.AddField("mobile_phone", m_pMobileIphone.text.Trim());
        _req.AddField("input_yzm", m_pInputYzm.text.Trim());
        _req.AddField("password", m_pPassword.text.Trim());
        _req.AddField("re_password", m_pRePassword.text.Trim());

        _req.Send();
        yield return StartCoroutine(_req);


        string _data = _req.Response != null ? _req.Response.DataAsText : null;

        if (_data != null)
        {
            try
            {
                PreUIData _predata = JsonMapper.ToObject<PreUIData>(_data);

                if (_predata.code.Equals("1000"))
                {
                    Debug.LogError("error: 参数错误");
                    UIMessageShowDialog.instance.Show("参数不能为空");
                }
                else if (_predata.code.Equals("1001"))
                {

                    UIMessageShowDialog.instance.Show("手机号码不匹配");

                }
                else if (_predata.code.Equals("1002"))
                {
                    UIMessageShowDialog.instance.Show("验证码不能超过六位数字");

                }
                else if (_predata.code.Equals("1003"))
                {
                    UIMessageShowDialog.instance.Show("验证码错误");

                }
                else if (_predata.code.Equals("1004"))
                {
                    UIMessageShowDialog.instance.Show("验证码过期");

                }
                else if (_predata.code.Equals("1005"))
                {
                    UIMessageShowDialog.instance.Show("两次输入密码不一致");

                }
                else if (_predata.code.Equals("1006"))//添加成功
                {
                    m_pRegisteredOK_Plane.SetActive(true);
                    m_pRegisteredText.text = "恭喜您已成功注册账号";

                }
                else if (_predata.code.Equals("1007"))//添加失败
                {

					UIMessageShowDialog.instance.Show("注册失败");
                }

             


            }
            catch (Exception e)
            {
                Debug.LogError("throw exception: " + e);
            }
        }
        else
        {
            UIMessageShowDialog.instance.Show("注册失败");
        }

    }

    IEnumerator IELogin()
    {
        // Logs in with the phone number and new password from this panel, not with the login
        // screen's fields.
        HTTPRequest loginRequest = new HTTPRequest(new Uri(UrlManager.GetLoginUrl()), HTTPMethods.Post);
        loginRequest.AddField("user_name", m_pMobileIphone.text.Trim());
        loginRequest.AddField("password", m_pPassword.text.Trim());
        loginRequest.Send();
        yield return StartCoroutine(loginRequest);


        string data = loginRequest.Response != null ? loginRequest.Response.DataAsText : null;

        if (data != null)
        {
            try
            {
                PreUIData _predata = JsonMapper.ToObject<PreUIData>(data);

                if (_predata.code.Equals("1000"))
                {
                    Debug.LogError("参数错误");
                }
                else if (_predata.code.Equals("1001"))
                {
                    UserConfig.userData = JsonMapper.ToObject<LoginData>(data);
                    UserConfig.userData.data.password = m_pPassword.text.Trim();

                    SysSceneManager.GoToStartScene();
                    DBManager.instance.ConfigData();
                }
                else
                {
                    Debug.LogError("error： " + _predata.code);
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

    IEnumerator IERequestCode()
    {
        // Cleared first, so that a result from an earlier request never survives a failed one.
        UserConfig.resgistered = null;

        string _registerd_url = UrlManager.GetRegisteredSendCode();
        HTTPRequest _req = new HTTPRequest(new Uri(_registerd_url), HTTPMethods.Post);
        _req.AddField("mobile_phone", m_pMobileIphone.text.Trim());

        // phone_type tells the server which flow the code is for: 1 for sign-up, 2 for password
        // reset.
        if (m_bIsRegistered)
            _req.AddField("phone_type", "1"); // 注册
        else
            _req.AddField("phone_type", "2"); // 找回密码

        _req.Send();
        yield return StartCoroutine(_req);


        string _data = _req.Response != null ? _req.Response.DataAsText : null;
        if (_data != null)
        {
            try
            {
                Resgistered _predata = JsonMapper.ToObject<Resgistered>(_data);

                // Code 1000 shows a different message in each mode. 1003 is the only success, and
                // only then is the parsed Resgistered kept in UserConfig.resgistered.
                if (_predata.code.Equals("1000"))
                {
                    if (m_bIsRegistered)
                        UIMessageShowDialog.instance.Show("手机号已经被注册！");
                    else
                        UIMessageShowDialog.instance.Show("手机号不存在！");
                }
                else if (_predata.code.Equals("1001"))
                {

                    UIMessageShowDialog.instance.Show("请60秒后重试！");

                }
                else if (_predata.code.Equals("1002"))
                {
                    UIMessageShowDialog.instance.Show("您发送验证码过于频繁,请稍后重试！");

                }
                else if (_predata.code.Equals("1003"))
                {
                    UIMessageShowDialog.instance.Show("发送成功，请注意查收！");

                    UserConfig.resgistered = _predata;
                }
                else if (_predata.code.Equals("1004"))
                {
                    UIMessageShowDialog.instance.Show("发送失败");

                }
            }
            catch ( Exception e)
            {
                Debug.LogError("throw exception: " + e);
            }
        }
        else
        {
            // A missing response shows the same message as code 1004.
            UIMessageShowDialog.instance.Show("发送失败");
        }

        yield return null;
    }

}
