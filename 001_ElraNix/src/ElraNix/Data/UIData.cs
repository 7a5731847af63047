/*
 * Plain data classes that LitJson's JsonMapper fills by matching JSON keys to public field names,
 * so field names must keep the server's spelling. Most responses share an envelope of code,
 * message and a typed data object. HouseMessage can carry a nested JSON string, which
 * GetHouseDesign parses into a HouseDesignContent holding placed products and a first-person pose.
 * GalbevelMath turns the number arrays in that content into Unity vectors and quaternions.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using LitJson;
namespace ElraNix.Data
{
    [Serializable]
    [SerializeField]
    public class UIData
    {
        /// <summary>
        /// 从服务器将参数值赋给本地类
        /// </summary>
        /// <param name="_url">获取数据url.</param>
        /// 
        public string product_id;
        /// <summary>
        /// Empty in the base class, and no class in this file overrides it or print, so calling
        /// either on these types does nothing.
        /// </summary>
        public virtual void getData(string _url)
        {

        }
        public virtual void print()
        {

        }

    }

    /* Login */

    public class LoginData : UIData
    {
        /// <summary>
        /// code and message form the response envelope and the payload sits in data, which stays
        /// null when the JSON has no data key.
        /// </summary>
        public string code;
        public string message;
        public LoginInBaseData data;
    }



    public class Resgistered
    {
        public string code;
        public string message;
        public string mobile_code;
    }



    //apk版本号
    public class AppVersionDataJson
    {
        public string code;
        public string message;
        public AppVersionData data;
    }
    public class AppVersionData : UIData
    {
        /// <summary>
        /// All six fields are kept as strings, version_number included, so any comparison between
        /// versions must parse them first.
        /// </summary>
        public string version_id, version_name, version_number, content, url, publish_time;
    }

    public class LoginInBaseData : UIData
    {
        public string user_id;
        public string user_name;
        public string status;
        public string user_rank;
        public string headimg;
        public string token;
        public string password;
        public string default_img;
    }
    //SceneLoadManager
    public class PreUIData
    {
        public string code;
        public string message;
    }
    /* 户型列表数据类 */
    public class HouseListData : UIData
    {
        public string code;
        public string message;
        public HouseBaseData2 data;
    }
    public class HouseBaseData2 : UIData
    {
        /// <summary>
        /// Counts arrive as strings, not integers, so parse them before doing arithmetic.
        /// </summary>
        public string count;
        public string total_num;
        /// <summary>
        /// Stays null when the JSON has no list key, so check it before iterating.
        /// </summary>
        public List<HouseBaseData> list;
    }

    public class HouseBaseData : UIData
    {
        public string house_id;
        public string name;
        public string area;
        public string shi_num;
        public string ting_num;
        public string wei_num;
        public string chu_num;
        public string img_house;
    }
    public class UIHouseDeta : UIData
    {
        public HouseDeta houseDeta;


        public HouseEffectDate house_effect;

    }
    /* 户型详情数据类 */
    public class HouseDetails
    {
        public string code;
        public string message;
        public HouseDeta data;
    }
    [Serializable]
    public class HouseDeta : UIData
    {
        public House_Mes house_mes;
        public List<House_Img> house_img;
    }
    [Serializable]
    public class House_Mes
    {
        public string house_id;  //户型编号：主键、唯一
        public string name;  //户型名字
        public string rough;    //大概风格
        public string size; // 户型大小
        public string style;    //具体风格
        public string content;
    }
    [Serializable]
    public class House_Img
    {
        public string effect_id;    // 效果图唯一标识
        public string effect_img_big; // 效果大图
        public string effect_img_small; // 效果小图
    }
    [Serializable]
    public class HouseEffect
    {
        public string code;
        public string message;
        public HouseEffectDate data;
    }
    [Serializable]
    public class HouseEffectDate : UIData
    {
        public string effect_img_big;
    }
    public class HouseDetailsJson : UIData
    {
        public string code;
        public string message;
        public HouseDetailsData2 data;
    }


    public class HouseDetailsData2 : UIData
    {
        public HouseMessage house_mes;
        public string if_collect;
        public string cover;//户型封面
        /// <summary>
        /// Both image lists stay null when the matching JSON key is absent.
        /// </summary>
        public List<EffectImage> house_img_effect;
        public List<PanoramaImage> house_img_panorama;
    }



    #region 购买后的效果图 

    public class HouseMessage : UIData
    {
        public string house_id; //户型Id  （全局Id）
        public string name; //户型名字
        public string content;//户型描述
        public string asset_android;//安卓包下载的文件地址
        public string asset_ios;//ios包下载文件地址
        public string asset_win; // win的下载文件地址
        public string android_name;
        public string ios_name;
        public string win_name;
        public string type_name;// 户型类型
        public string style;//户型风格
        public string paintdatajson;//打点的数据  (5.0.0以上版本都不用)
        public string outline;//外延多个点 (5.0.0以上版本都不用)
        public string area;//户型面积 (需要推算，不需要解析)

        public string house_json;//下载下来的json数据，需要再次解析数据  (5.0.0以上版本都不用)

        public string update_time;  //数据创建时间  (5.1.0加)

        /// <summary>
        /// 获取最终装修的Json数据
        /// </summary>
        /// <returns></returns>
        public HouseMessage GetDesignHouseMessage()
        {
            // If house_json parses, the parsed housemessage is returned, even when it is null. If
            // parsing fails, GetHouseDesign returns null, reading .housemessage throws, and the
            // catch returns the current object instead.
            HouseMessage ans;
            //SceneLoadManager无法访问静态变量，可能由于版本问题，暂时采取try解决。
            try
            {
                ans = GetHouseDesign().housemessage;
            }
            catch
            {
                //利用老版转换
                ans = this;
            }
            return ans;
        }

        /// <summary>
        /// 将具体的结构转换为类
        /// </summary>
        /// <returns></returns>
        public HouseDesignContent GetHouseDesign()
        {
            try
            {
                // Any exception thrown while mapping house_json, such as one from malformed JSON,
                // is swallowed and returned as null, so callers must check for null.
                return JsonMapper.ToObject<HouseDesignContent>(house_json);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// 获取资源的网络地址
        /// </summary>
        /// <returns></returns>
        public string GetAssetSceneUrl()
        {
            // Returns the Android asset address on every platform; asset_ios and asset_win are not
            // read here.
            return asset_android;
        }

        public string GetAssetSceneName()
        {
            // Only null becomes "noname"; an empty string is returned unchanged.
            return android_name == null ? "noname" : android_name;

        }
    }

    [Serializable]
    public class EffectImage
    {
        public string effect_id;    // 效果图唯一标识
        public string effect_img_big; // 效果大图
        public string effect_img_small; // 效果小图
    }

    /// <summary>
    /// 全景图
    /// </summary>
    [Serializable]
    public class PanoramaImage
    {
        public string panoram_id;//效果图唯一标识
        public string panorama_img;//效果大图
        public string panorama_img_small;//效果小图
    }


    [Serializable]
    public class HouseDesignContent
    {
        public HouseMessage housemessage;
        public FirstPersonData firstpersondata;
        public List<ProductInstanceList> productinstancelist;
        public List<PreProductInfo> preProductInfoList;

        /// <summary>
        /// 设置户型内容
        /// </summary>
        /// <param name="_content"></param>
        public void setHouseDesignContent(HouseDesignContent _content)
        {
            // Copies three of the four references and leaves preProductInfoList as it was. The
            // lists are shared with _content, not cloned, and a null _content throws.
            this.housemessage = _content.housemessage;
            this.productinstancelist = _content.productinstancelist;
            this.firstpersondata = _content.firstpersondata;
        }

    }

    [Serializable]
    public class ProductInstanceList
    {
        /// <summary>
        /// Starts as an empty list, so instances can be added to a newly made object without a null
        /// check.
        /// </summary>
        public List<ProductInstanceInfo> objinstance = new List<ProductInstanceInfo>();
        public string productid;
        /// <summary>
        /// Defaults to 3 unless the JSON supplies a value.
        /// </summary>
        public int datatype = 3;
        public string modelname;
    }

    [Serializable]
    public class ProductInstanceInfo
    {
        public string name;
        /// <summary>
        /// The GalbevelMath converters expect 3 elements for a Vector3 and 4 for a Quaternion; any
        /// other length gives a zero result.
        /// </summary>
        public double[] position;
        public double[] rotation;
        public double[] scale;
    }

    /// <summary>
    /// 产品的信息
    /// </summary>
    [Serializable]
    public class PreProductInfo
    {
        public string name;
        public double[] position;
        public double[] rotation;
        public double[] scale;
        /// <summary>
        /// Defaults to 0 unless the JSON supplies a value.
        /// </summary>
        public int isremove = 0;
    }

    [Serializable]
    public class FirstPersonData
    {
        public double[] position;
        public double[] rotation;
        public double[] scale;
    }
    #endregion
    /// <summary>
    /// Each converter checks the array length first. The right length gives a value built from the
    /// elements in order, narrowed from double to float where needed. Any other length logs an
    /// error and returns a zero value, and a null array throws when Length is read. Example: {1.5,
    /// 2.0, 3.0} gives Vector3(1.5f, 2f, 3f), while {1.5, 2.0} passed to ConvertArrayToVector3
    /// gives Vector3.zero.
    /// </summary>
    public static class GalbevelMath
    {
        public static Vector2 ConvertArrayToVector2(float[] array)
        {
            if (array.Length != 2)
            {
                Debug.LogError("参数错误：GetVector2WithAtrray");
                return Vector2.zero;
            }
            return new Vector2(array[0], array[1]);
        }

        public static Vector2 ConvertArrayToVector2(double[] array)
        {
            if (array.Length != 2)
            {
                Debug.LogError("参数错误：GetVector2WithAtrray");
                return Vector2.zero;
            }
            return new Vector2((float)array[0], (float)array[1]);
        }

        public static Vector3 ConvertArrayToVector3(float[] array)
        {
            if (array.Length != 3)
            {
                Debug.LogError("参数错误：GetVector2WithAtrray");
                return Vector3.zero;
            }
            return new Vector3(array[0], array[1], array[2]);
        }

        public static Vector3 ConvertArrayToVector3(double[] array)
        {
            if (array.Length != 3)
            {
                Debug.LogError("参数错误：GetVector3WithAtrray");
                return Vector3.zero;
            }
            return new Vector3((float)array[0], (float)array[1], (float)array[2]);
        }


        public static Quaternion ConvertArrayToQuaternion(double[] _arr)
        {
            if (_arr.Length != 4)
            {
                Debug.LogError("参数错误：ConvertArrayToQuaternion");
                // The fallback is the all-zero quaternion, not Quaternion.identity (0, 0, 0, 1).
                return new Quaternion(0, 0, 0, 0);
            }
            // Elements are read in x, y, z, w order, so array index 3 must hold w.
            return new Quaternion((float)_arr[0], (float)_arr[1], (float)_arr[2], (float)_arr[3]);
        }

    }
}
