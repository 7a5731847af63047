/*
 * Shows the photo saved at ARInterface.PhotoPath in a RawImage and shares it through ShareSDK to
 * QQ, WeChat chat, WeChat Moments or Sina Weibo. Awake subscribes loadImageToUI to
 * ScreenshotManager's finished-saving event, and OnDestroy removes it; each event starts a
 * coroutine that loads the file into shareTex. Start registers the platform configurations and
 * wires the buttons. Each share button builds a similar Hashtable of text, image path and links,
 * then calls ShareSDK.shareContent with ShareResultHandler as the callback, which logs the outcome
 * or shows an error message.
 */
using System.Collections;
using System.Collections.Generic;

using System.IO;
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using cn.sharesdk.unity3d;

public class ShareUI : MonoBehaviour {

    public RawImage shareTex;
    public Button QQbtn;
    public Button WeChatSessionBtn;
    public Button WechatTimelineBtn;
    public Button SinaBlogBtn;
    public Button Cancel;

    private static UnityAction mf;
    private void OnEnable()
    {
    }

    void Awake()
    {
        Debug.Log("### Awake ShareUI!!!!");
        // The subscription lives from Awake to OnDestroy, not OnEnable to OnDisable, so the
        // handler stays attached while this object is disabled.
        ScreenshotManager.ScreenshotFinishedSaving += loadImageToUI;
    }


    public void OnDestroy()
    {
        try
        {
            // The event is reached through the type, so it holds a reference to this instance;
            // without removing it, the event would keep calling into a destroyed component.
            ScreenshotManager.ScreenshotFinishedSaving -= loadImageToUI;
        }
        catch (Exception e)
        {
            Debug.Log("### :"+ e);
        }
      
    }

    private void OnDisable()
    {
        // Clearing the texture on disable stops the previous photo from showing the next time the
        // panel appears, before the new file has loaded.
        shareTex.texture = null;
    }

    public void removeSnapshot()
    {
        shareTex.texture = null;
    }
	
	// Use this for initialization
	void Start () {
        //register platform
        try
        {
            // Names the GameObject that the SDK's native callbacks are routed to, so it is set
            // before open and the platform configuration calls.
            ShareSDK.setCallbackObjectName("APIConnection");
            ShareSDK.open("YOUR_SHARESDK_APP_KEY");

            // One Hashtable is shared by all three WeChat platforms, because they use the same app
            // id.
            Hashtable wxConfig = new Hashtable();
            wxConfig.Add("app_id", "YOUR_WECHAT_APP_ID");

            ShareSDK.setPlatformConfig(PlatformType.WeChat, wxConfig);
            ShareSDK.setPlatformConfig(PlatformType.WeChatMoments, wxConfig);
            ShareSDK.setPlatformConfig(PlatformType.WeChatFavorites, wxConfig);

            Hashtable qqConfig = new Hashtable();
            qqConfig.Add("app_id", "YOUR_QQ_APP_ID");

            ShareSDK.setPlatformConfig(PlatformType.QQ, qqConfig);
        }
        catch (Exception e)
        {
            Debug.Log("#### "+ e);
        }
       

        //init button listeners
        QQbtn.onClick.AddListener(OnQQBtnShare);
        WeChatSessionBtn.onClick.AddListener(OnWechatSessionBtnShare);
        WechatTimelineBtn.onClick.AddListener(OnWechatTimelineBtnShare);
        SinaBlogBtn.onClick.AddListener(OnSinaBlogBtnShare);
        Cancel.onClick.AddListener(() =>
        {
            // Cancel asks the UI manager to destroy the UI registered under this name instead of
            // only hiding this component, so OnDisable and OnDestroy follow.
            PelteVio.GalbevelUIManager.Instance.DestoryUI("ShareImageUI2");
        });
    }

    void OnQQBtnShare()
    {
        try
        {
            Debug.Log(" #### come in  QQ ======");

            //share
            Hashtable analyTable = new Hashtable();
            analyTable["content"] = "首款植入AR、VR技术的房产软装平台，家装效果即刻呈现!";

            // The path is read at click time, so the share uses whatever file the latest capture
            // wrote, not a value cached in Start.
            string imageFilePath = ARInterface.PhotoPath;

            analyTable["image"] = imageFilePath;
            analyTable["title"] = "720度看房，VR身临其境，样板房尽收眼底";
            analyTable["description"] = "一个神奇的APP，快来看我用它布置新家——瞄再买";
            analyTable["url"] = "http://www.homedecor-app.example";
            analyTable["type"] = Convert.ToString(1);
            analyTable["siteUrl"] = "http://www.homedecor-app.example";
            // Results come back asynchronously through this delegate, not from shareContent's
            // return.
            ShareResultEvent callback = new ShareResultEvent(ShareResultHandler);
            ShareSDK.shareContent(PlatformType.QQ, analyTable, callback);

            Debug.Log(" ### come in  QQ 11111111111111111======");
        }
        catch (Exception e)
        {
            Debug.Log("### : "+ e);
        }
    }

    void OnWechatSessionBtnShare()
    {
        Debug.Log(" #### come in  wechat ======");
        //share
        Hashtable analyTable = new Hashtable();
        analyTable["content"] = "首款植入AR、VR技术的房产软装平台，家装效果即刻呈现!";


        string imageFilePath = ARInterface.PhotoPath;

        analyTable["image"] = imageFilePath;
        analyTable["title"] = "720度看房，VR身临其境，样板房尽收眼底";
        analyTable["description"] = "一个神奇的APP，快来看我用它布置新家——瞄再买";
        analyTable["url"] = "http://www.homedecor-app.example";
        analyTable["type"] = Convert.ToString(1);
        analyTable["siteUrl"] = "http://www.homedecor-app.example";

        // Unlike the QQ handler, the WeChat and Weibo handlers also set the "site" key.
        analyTable["site"] = "ShareSDK";
        ShareResultEvent callback = new ShareResultEvent(ShareResultHandler);
        ShareSDK.shareContent(PlatformType.WeChat, analyTable, callback);
        
    }

    void OnWechatTimelineBtnShare()
    {
        Debug.Log(" #### come in  wechat timezone ======");
        //share
        Hashtable analyTable = new Hashtable();
        analyTable["content"] = "首款植入AR、VR技术的房产软装平台，家装效果即刻呈现!";

        string imageFilePath = ARInterface.PhotoPath;

        analyTable["image"] = imageFilePath;
        analyTable["title"] = "720度看房，VR身临其境，样板房尽收眼底";
        analyTable["description"] = "一个神奇的APP，快来看我用它布置新家——瞄再买";
        analyTable["url"] = "http://www.homedecor-app.example";
        analyTable["type"] = Convert.ToString(1);
        analyTable["siteUrl"] = "http://www.homedecor-app.example";

        analyTable["site"] = "ShareSDK";
        ShareResultEvent callback = new ShareResultEvent(ShareResultHandler);
        ShareSDK.shareContent(PlatformType.WeChatMoments, analyTable, callback);
    }

    void OnSinaBlogBtnShare()
    {
        //share
        Hashtable analyTable = new Hashtable();
        analyTable["content"] = "首款植入AR、VR技术的房产软装平台，家装效果即刻呈现!";

        string imageFilePath = ARInterface.PhotoPath;

        analyTable["image"] = imageFilePath;
        analyTable["title"] = "720度看房，VR身临其境，样板房尽收眼底";
        analyTable["description"] = "一个神奇的APP，快来看我用它布置新家——瞄再买";
        analyTable["url"] = "http://www.homedecor-app.example";
        analyTable["type"] = Convert.ToString(1);
        analyTable["siteUrl"] = "http://www.homedecor-app.example";
        
        analyTable["site"] = "ShareSDK";

        ShareResultEvent callback = new ShareResultEvent(ShareResultHandler);
        ShareSDK.shareContent(PlatformType.SinaWeibo, analyTable, callback);
    }

    /// <summary>
    /// Only Success, Fail and Cancel are handled, and any other state does nothing. The end flag is
    /// not read. On Fail, error_msg is shown in a "Message" UI loaded under this object's parent.
    /// </summary>
    void ShareResultHandler(ResponseState state, PlatformType type, Hashtable shareInfo, Hashtable error, bool end)
    {
        Debug.Log(" =============== ShareResultHandler");

        if (state == ResponseState.Success)
        {
            Debug.Log("share result :");
            Debug.Log(MiniJson.jsonEncode(shareInfo));
        }
        else if (state == ResponseState.Fail)
        {
            String errorStr = error["error_msg"].ToString();
            // GetComponent returns null if the loaded UI has no SimpleMessage, so the null check
            // skips showing the message but still logs it.
            SimpleMessage uiSimple = PelteVio.GalbevelUIManager.Instance.LoadUI("Message", this.gameObject.transform.parent).GetComponent<SimpleMessage>();
            if (uiSimple != null)
            {
                uiSimple.SetMessage(errorStr,1.0f); 
            }

            Debug.Log("fail! error code = " + error["error_code"] + "; error msg = " + error["error_msg"]);
        }
        else if (state == ResponseState.Cancel)
        {
            Debug.Log("cancel !");
        }
    }


    public void loadImageToUI()
    {
        Debug.Log("### loadImageToUI!!!!");
        // The check only logs; the coroutine is started either way.
        if (!gameObject.activeInHierarchy)
            Debug.Log("### shareUI is not active!!!");

        StartCoroutine(loadImage());
    }

    private IEnumerator loadImage()
    {
        Debug.Log("#### ShareUI.loadImage:" + ARInterface.PhotoPath);
        // Waiting for the end of the frame gives the save step the rest of the frame before the
        // file is checked.
        yield return new WaitForEndOfFrame();

        string localPath = ARInterface.PhotoPath;
        // A missing file leaves shareTex unchanged, so it stays empty after OnDisable or
        // removeSnapshot.
        if (File.Exists(localPath))
        {
            Debug.Log("File Exist local: " + localPath);
            WWW www = new WWW("file:///" + localPath);
            yield return www;
            Texture2D texture = www.texture;
            shareTex.texture = texture;
            // The texture has already been read out, so disposing the request here does not clear
            // what shareTex shows.
            www.Dispose();
        }
        else
            Debug.Log("### camera shot file is not exist!");

    }
}
