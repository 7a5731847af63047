/*
 * Runs a share panel offering QQ, WeChat chat and WeChat Moments sharing through ShareSDK, plus a
 * back button that slides the panel away. Start records the panel's position, configures ShareSDK
 * and the per-platform settings, then wires the four buttons. Each share handler fills a Hashtable
 * of content fields and passes it to ShareSDK.shareContent with ShareResultHandler as callback,
 * which logs success, shows the error text on failure and logs a cancel. The back button tweens
 * the panel to its recorded start position and has GalbevelUIManager destroy it when the tween
 * ends.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;
using PelteVio;
using cn.sharesdk.unity3d;

public class ShareAppUI : MonoBehaviour {

    [SerializeField]
    Button m_pQQShareBtn;
    [SerializeField]
    Button m_pWeixinShareBtn;
    [SerializeField]
    Button m_pWeixinCircleBtn;
    [SerializeField]
    Button m_pBackBtn;

    /// <summary>
    /// Captured in Start; OnClickBackBtn tweens the panel back to it.
    /// </summary>
    Vector3 m_vShareAppUIStartPos;

    void Start () {
        m_vShareAppUIStartPos = gameObject.transform.position;

        // Configuration runs before any button listener is added.
        InitShareSDKState();

        m_pQQShareBtn.onClick.AddListener(OnQQBtnShare);
        m_pWeixinShareBtn.onClick.AddListener(OnWechatSessionBtnShare);
        m_pWeixinCircleBtn.onClick.AddListener(OnWechatTimelineBtnShare);
        m_pBackBtn.onClick.AddListener(OnClickBackBtn);
    }

    private void InitShareSDKState(){
        #region 向ShareSDK设置APP信息,此信息由客户端在ShareSDK后台（mob.com）注册获取

        ShareSDK.setCallbackObjectName("APIConnection");
        ShareSDK.open("YOUR_SHARESDK_APP_KEY");

        // Sina Weibo is configured here although this panel has no button that shares to it.
        Hashtable sina = new Hashtable();
        sina.Add("app_key", "YOUR_SINA_APP_KEY");
        sina.Add("app_secret", "YOUR_SINA_APP_SECRET");
        sina.Add("redirect_uri", "http://www.shop.example");
        ShareSDK.setPlatformConfig(cn.sharesdk.unity3d.PlatformType.SinaWeibo, sina);

        // One Hashtable serves the WeChat chat, Moments and Favorites platforms, so all three get
        // the same app id.
        Hashtable weixin = new Hashtable();
        weixin.Add("app_id", "YOUR_WECHAT_APP_ID");
        ShareSDK.setPlatformConfig(cn.sharesdk.unity3d.PlatformType.WeChat, weixin);
        ShareSDK.setPlatformConfig(cn.sharesdk.unity3d.PlatformType.WeChatMoments, weixin);
        ShareSDK.setPlatformConfig(cn.sharesdk.unity3d.PlatformType.WeChatFavorites, weixin);

        Hashtable QQ = new Hashtable();
        QQ.Add("app_id", "YOUR_QQ_APP_ID");
        ShareSDK.setPlatformConfig(cn.sharesdk.unity3d.PlatformType.QQ, QQ);
        #endregion
    }

    private void OnQQBtnShare()
    {
        Debug.Log(" come in  QQ ====== 这里需要配置分享的内容");

        Hashtable content = new Hashtable();
        content["content"] = "首款植入AR技术的互联网生活应用工具，瞄一瞄、按一按、比一比";
        content["image"] = "http://tools.shop.example/icon/logo146.png";
        content["title"] = "快看看我新布置的家！——示例家居";
        content["url"] = "http://m.shop.example/site/mobile/?from=singlemessage&isappinstalled=0";
        // type carries the numeric ContentType value as a string; QQ sends Image while both WeChat
        // handlers send News.
        content["type"] = System.Convert.ToString((int)ContentType.Image);


        ShareResultEvent callback = new ShareResultEvent(ShareResultHandler);
        ShareSDK.shareContent(PlatformType.QQ, content, callback);
        Debug.Log(" come in  QQ 11111111111111111======");
    }

    private void OnWechatSessionBtnShare(){
        Debug.Log(" come in  OnWechatSessionBtnShare ====== 这里需要配置分享的内容");

        Hashtable content = new Hashtable();
        content["content"] = "首款植入AR技术的互联网生活应用工具，瞄一瞄、按一按、比一比";
        content["image"] = "http://tools.shop.example/icon/logo146.png";
        content["title"] = "快看看我新布置的家！——示例家居";
        content["description"] = "首款植入AR技术的互联网生活应用工具，瞄一瞄、按一按、比一比";
        content["url"] = "http://m.shop.example/site/mobile/?from=singlemessage&isappinstalled=0";
        content["type"] = System.Convert.ToString((int)ContentType.News);

        ShareResultEvent callback = new ShareResultEvent(ShareResultHandler);
        ShareSDK.shareContent(PlatformType.WeChat, content, callback);
    }

    private void OnWechatTimelineBtnShare(){
        Debug.Log(" come in  OnWechatTimelineBtnShare ====== 这里需要配置分享的内容");

        // The Moments payload has only image, title, url and type, with no content or description.
        Hashtable content = new Hashtable();
        content["image"] = "http://tools.shop.example/icon/logo146.png";
        content["title"] = "快看看我新布置的家！——示例家居";
        content["url"] = "http://m.shop.example/site/mobile/?from=singlemessage&isappinstalled=0";
        content["type"] = System.Convert.ToString((int)ContentType.News);

        ShareResultEvent callback = new ShareResultEvent(ShareResultHandler);
        ShareSDK.shareContent(PlatformType.WeChatMoments, content, callback);
    }

    void ShareResultHandler(ResponseState state, PlatformType type, Hashtable shareInfo, Hashtable error, bool end)
    {
        print(" =============== ShareResultHandler");
        // Only Success, Fail and Cancel lead to any action; other states fall through without
        // output.
        if (state == ResponseState.Success)
        {
            print("share result :");
            print(MiniJson.jsonEncode(shareInfo));
        }else if (state == ResponseState.Fail)
        {
            // The error_msg entry is shown in a WrongCodeNotices panel loaded under this
            // transform, then code and message are logged.
            string errorStr = error["error_msg"].ToString();
            GalbevelUIManager.Instance.LoadUI("WrongCodeNotices", transform).GetComponent<WrongCodeNotices>().Show(errorStr, 1.0f);
            print("fail! error code = " + error["error_code"] + "; error msg = " + error["error_msg"]);

        }else if (state == ResponseState.Cancel)
        {
            print ("cancel !");
        }

    }

    public void OnClickBackBtn(){

        // Moves over 0.5 seconds with InQuad easing and calls Close only when the tween completes,
        // so the panel is removed once back in place.
        gameObject.transform.DOMove(m_vShareAppUIStartPos, 0.5f).SetEase(Ease.InQuad).OnComplete(Close);

    }

    /// <summary>
    /// Removal goes through GalbevelUIManager by the name "ShareAppUI" rather than destroying this
    /// gameObject directly.
    /// </summary>
    private void Close(){
        GalbevelUIManager.Instance.DestoryUI("ShareAppUI");
    }
}
