/*
 * Plain data classes for incoming messages whose type field selects the branch to read: an AR
 * message carries a list of products, a VR message a list of rooms. Each product entry converts
 * into a ProductPara and each room entry into a HouseDetailsData2, copying string fields and
 * parsing sizes to integers.
 */
using UnityEngine;
using System.Collections.Generic;
using EnhancedScrollerDemos.MultipleCellTypesDemo;
using System.IO;
/// <summary>
/// 接收装修系统信号的类
/// </summary>
namespace Galbevel.Data{
    /// <summary>
    /// 首层，接受到大的消息，接受到里面的type,根据type往下找
    /// </summary>
 public class GalbevelReceiveMsg {
    public string type;
}
 public class GalbevelReceiveARMsg
 {
     public string type;
     public List<ARContentData> productlist;
 }

    public class ARContentData
    {
        public string icon_url;
        public string unique_model_name;
        public string bundle_url;
        public string product_width;
        public string product_length;
        public string product_height;
        public string product_id;
        public string bundle_version;

        /// <summary>
        /// Builds product parameters from this entry; the icon name, and with it the product name,
        /// is the icon file name without folder or extension, e.g. a url ending in chair01.png
        /// gives chair01. bundle_url and bundle_version are not carried over.
        /// </summary>
        public ProductPara GetProductPara()
        {
            ProductPara para = new ProductPara();
            para.icon_url = this.icon_url;
            para.icon_name = Path.GetFileNameWithoutExtension(para.icon_url);
            para.product_name = para.icon_name;
            para.unique_model_name = unique_model_name;
            para.product_height = GetInt(product_height);
            para.product_width = GetInt(product_width);
            para.product_length = GetInt(product_length);
            para.product_id = product_id;
            para.isRealViewReady = true; // 设置成存在
            return para;
        }


        /// <summary>
        /// Returns the parsed integer, or 0 when the string is null, empty or not a whole number,
        /// so "120" gives 120 while "12.5" gives 0.
        /// </summary>
        public static int GetInt(string _s)
        {
            int value = 0;
            if(int.TryParse(_s,out value))
            {
                return value;
            }
            return 0;
        }
    }
    public class GalbevelReceiveVRMsg
    {
        public string type;
        public List<VRContentData> roominfo;
    }
    public class VRContentData
    {
        public string house_id;
        public string house_json;
        public string asset_ios;
        public string asset_android;
        public string name;
        public string painthousejson;
        public string update_time;
        public string is_favorite;

        /// <summary>
        /// Wraps the room fields in a HouseMessage inside a new HouseDetailsData2, with is_favorite
        /// as if_collect; any exception is logged and null returned, so callers must check for
        /// null.
        /// </summary>
        public ElraNix.Data.HouseDetailsData2 GetHouseDetailsData2()
        {
            try
            {
                ElraNix.Data.HouseDetailsData2 houseDetails = new ElraNix.Data.HouseDetailsData2();
                houseDetails.if_collect = is_favorite;
                ElraNix.Data.HouseMessage _message = new ElraNix.Data.HouseMessage();
                _message.house_id = house_id;
                _message.name = name;
                _message.asset_android = asset_android;
                _message.asset_ios = asset_ios;
                _message.paintdatajson = painthousejson;
                _message.house_json = house_json;
                _message.update_time = update_time;
                houseDetails.house_mes = _message;
                return houseDetails;
            }catch(System.Exception e)
            {
                Debug.LogError("####" + e);
            }
            return null;
        }
    }

}
