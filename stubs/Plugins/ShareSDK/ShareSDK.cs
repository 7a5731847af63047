// Stand-in for ShareSDK (sharing to WeChat, QQ and Weibo): logs each share and reports success (failure with no
// connection) through the callback on the next frame, as the service's answer comes back; not ShareSDK's code.
using System.Collections;
using UnityEngine;

namespace cn.sharesdk.unity3d
{
    public enum PlatformType { SinaWeibo = 1, WeChat = 22, WeChatMoments = 23, QQ = 24, WeChatFavorites = 37 }
    public enum ResponseState { Begin, Success, Fail, Cancel }
    public enum ContentType { Text = 0, Image = 1, News = 2 }
    public delegate void ShareResultEvent(ResponseState state, PlatformType type, Hashtable shareInfo, Hashtable error, bool end);

    public static class ShareSDK
    {
        public static void setCallbackObjectName(string objectName) { Debug.Log("ShareSDK callback object " + objectName); }
        public static void open(string appKey) { Debug.Log("ShareSDK open " + appKey); }
        public static void setPlatformConfig(PlatformType type, Hashtable configInfo) { Debug.Log("ShareSDK config " + type); }

        public static void shareContent(PlatformType type, Hashtable content, ShareResultEvent resultHandler)
        {
            var fields = new System.Collections.Generic.List<string>();
            foreach (DictionaryEntry e in content) fields.Add(e.Key + "=" + e.Value);
            fields.Sort();
            Debug.Log("ShareSDK share to " + type + ": " + string.Join(", ", fields));
            System.Action answer = null;
            answer = () =>
            {
                Engine.FrameStarted -= answer;
                // with no connection (ELRANIX_NETWORK=none) the share fails, as the service does
                if (Application.internetReachability == NetworkReachability.NotReachable)
                    resultHandler?.Invoke(ResponseState.Fail, type, null, new Hashtable { { "error_code", -1 }, { "error_msg", "网络连接失败" } }, true);
                else resultHandler?.Invoke(ResponseState.Success, type, content, null, true);
            };
            Engine.FrameStarted += answer;
        }
    }

    /// <summary>The JSON helper shipped with ShareSDK.</summary>
    public static class MiniJson
    {
        public static string jsonEncode(object json) { return System.Text.Json.JsonSerializer.Serialize(json); }
    }
}
