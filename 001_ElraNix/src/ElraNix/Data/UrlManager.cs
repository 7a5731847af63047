/*
 * Builds the server addresses the app calls by joining one of three fixed roots with a fixed path
 * or a part the caller supplies. Most methods take no input and append an endpoint path to
 * base_url or mall_url. GetModelUrl and GetImageUrl splice in a name or an address, and
 * GetSceneDataUrl decides whether a prefix is needed at all. Every member is static, so callers
 * use the class name and no instance state is involved.
 */
using UnityEngine;

namespace ElraNix.Data
{
    public class UrlManager : MonoBehaviour
    {
        //***************** 服务器域名 ***************** ElraNix.Data.UrlManager._base
        public static string _base
        {
            // Always returns the same root, and nothing in this class reads it.
            get
            {
                //缩略图url
                //正式服务器
                return "http://assets.example/";
            }
        }

        /// <summary>
        /// Root for the app1 and App1 endpoints and for GetSceneDataUrl and GetImageUrl; it is
        /// joined by plain concatenation, with no slash handling.
        /// </summary>
        static string base_url = "http://vroom.example/";
        /// <summary>
        /// Used only by the register and forgot-password pages.
        /// </summary>
        static string mall_url = "http://mall.example/";

        public static string GetRegisterUrl()
        {
            return mall_url + "/mobile/register.php";
        }

        public static string GetForgotPasswordUrl()
        {
            return mall_url + "/mobile/findPwd.php";
        }
        public static string GetVersion()
        {
            return base_url + "/app1/index/version";
        }

        public static string GetHouseDetailsUrl()
        {
            return base_url + "/app1/house/house_detail";
        }

        public static string GetCodeHouseDetailsUrl()
        {
            return base_url + "/app1/qrcode/code_house";
        }

        public static string GetRemoveWorkUrl()
        {
            return base_url + "app1/design/design_more_del";
        }
        
        public static string GetLoginUrl()
        {
            return base_url + "app1/index/login";
        }

        public static string GetRegisteredSendCode()
        {
            return base_url + "app1/sendsms/send_yzm";
        }

        public static string GetRegistered()
        {
            return base_url + "app1/index/register";
        }

        public static string GetRegisteredPasswordBack()
        {
            return base_url + "app1/index/pwsd_back";
        }

        public static string GetDesignListUrl()
        {
            return base_url + "app1/virtual/virtual_list";
        }

        public static string GetMyFavorDesignListUrl()
        {
            return base_url + "app1/virtual/person_virtual";
        }

        public static string GetMyWorkListUrl()
        {
            return base_url + "app1/design/design_list";
        }

        public static string GetFavorListUrl()
        {
            return base_url + "App1/collection/collect_list";
        }

        // ElraNix.Data.UrlManager.GetModelUrl(model_name)
        public static string GetModelUrl(string model_name)
        {
            return "http://assets.example/android201720/" + model_name + ".assetBundle";
        }

        public static string GetSceneDataUrl(string _url)
        {
            // Any value starting with "http", which includes every value starting with base_url,
            // is treated as already absolute and returned unchanged with an error log; a null _url
            // throws here.
            if (_url.StartsWith(base_url) || _url.StartsWith("http"))
            {
                Debug.LogError("兼容客户端错误格式，后期删除 Url: " + _url);
                return _url;
            }
            else
            {
                Debug.Log("### add base_url GetSceneDataUrl!");
                return base_url + _url;
            }
        }

        public static string GetRemovePersonVirtualUrl()
        {
            return base_url + "app1/virtual/virtual_more_del";
        }
        
        public static string GetAddFavorUrl()
        {
            return base_url + "App1/collection/collect_add";
        }


        public static string GetDeleteFavorUrl()
        {
            return base_url + "App1/collection/collect_delete";
        }

        public static string GetImageUrl(string _addr)
        {
            // Unlike GetSceneDataUrl, this prefixes base_url without checking whether _addr is
            // already absolute.
            return base_url + _addr;
        }
        

    }
}
