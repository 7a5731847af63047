using UnityEngine;

namespace ElraNix.Data
{
    public class UrlManager : MonoBehaviour
    {
        //***************** 服务器域名 ***************** ElraNix.Data.UrlManager._base
        public static string _base
        {
            get
            {
                //缩略图url
                //正式服务器
                return "http://assets.example/";
            }
        }

        static string base_url = "http://vroom.example/";
        static string mall_url = "http://mall.example/";

        public static string GetRegisterUrl()
        {
            string r = mall_url + "/mobile/register.php";
            return r;
        }

        public static string GetForgotPasswordUrl()
        {
            string r = mall_url + "/mobile/findPwd.php";
            return r;
        }
        public static string GetVersion()
        {
            string r = base_url + "/app1/index/version";
            return r;
        }

        public static string GetHouseDetailsUrl()
        {
            string r = base_url + "/app1/house/house_detail";
            return r;
        }

        public static string GetCodeHouseDetailsUrl()
        {
            string r = base_url + "/app1/qrcode/code_house";
            return r;
        }

        public static string GetRemoveWorkUrl()
        {
            string r = base_url + "app1/design/design_more_del";
            return r;
        }
        
        public static string GetLoginUrl()
        {
            string r = base_url + "app1/index/login";
            return r;
        }

        public static string GetRegisteredSendCode()
        {
            string r = base_url + "app1/sendsms/send_yzm";
            return r;
        }

        public static string GetRegistered()
        {
            string r = base_url + "app1/index/register";
            return r;
        }

        public static string GetRegisteredPasswordBack()
        {
            string r = base_url + "app1/index/pwsd_back";
            return r;
        }

        public static string GetDesignListUrl()
        {
            string r = base_url + "app1/virtual/virtual_list";
            return r;
        }

        public static string GetMyFavorDesignListUrl()
        {
            string r = base_url + "app1/virtual/person_virtual";
            return r;
        }

        public static string GetMyWorkListUrl()
        {
            string r = base_url + "app1/design/design_list";
            return r;
        }

        public static string GetFavorListUrl()
        {
            string r = base_url + "App1/collection/collect_list";
            return r;
        }

        // ElraNix.Data.UrlManager.GetModelUrl(model_name)
        public static string GetModelUrl(string model_name)
        {
            string r = "http://assets.example/android201720/" + model_name + ".assetBundle";
            return r;
        }

        public static string GetSceneDataUrl(string _url)
        {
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
            string r = base_url + "app1/virtual/virtual_more_del";
            return r;
        }
        
        public static string GetAddFavorUrl()
        {
            string r = base_url + "App1/collection/collect_add";
            return r;
        }


        public static string GetDeleteFavorUrl()
        {
            string r = base_url + "App1/collection/collect_delete";
            return r;
        }

        public static string GetImageUrl(string _addr)
        {
            string r = base_url + _addr;
            return r;
        }
        

    }
}
