/*
 * Holds app-wide settings and helpers as static members: the version code, endpoint addresses that
 * switch to a test host when useTestServer is set, UI state enums, saving to favorites, texture
 * flipping and saving, JSON reading and wall-picture creation. Awake stores the live component in
 * instance, while the other members are static and need no instance. Favorites go through
 * DBManager.instance and report to MainUI.instance when it exists, and picture creation relies on
 * MainUI.instance.wallFrame_Go.
 */
using UnityEngine;
using System.IO;
using EnhancedScrollerDemos.MultipleCellTypesDemo;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using System.Linq;
/// <summary>
/// 这是一个存放静态方法的类
/// 每一个静态方法能在任何地方调用
/// </summary>
public class StaticFunctionList : MonoBehaviour {

    public static string VersionCode = "2.25";
    public static StaticFunctionList instance;

    /// <summary>
    /// Each Awake overwrites instance, so with several copies in the scene the last one awakened
    /// wins.
    /// </summary>
    void Awake()
    {
        instance = this;
    }
    public static string GetLocalVersionCode()
    {
        return VersionCode;
    }

    /// <summary>
    /// When true, most endpoint getters below build their address from test_base_url instead of the
    /// live host; some, such as the icon, asset bundle and sale addresses, ignore it.
    /// </summary>
    [SerializeField] public static bool useTestServer = false;
    private static string test_base_url = "http://test-api.shop-service.example/";
    private static string base_url = "http://api.shop-service.example/";
    
    /// <summary>
    /// 图片图标地址格式
    /// </summary>
    public static string icon_addr = "http://test.shop-storage.example/icon/";
        
    /// <summary>
    /// 第一次打开app的判断对象
    /// </summary>
    public static string first_time_use_key = "first_time_use";
    public static string ar_object_tag = "arobject";
    /// <summary>
    /// Components use a 0 to 1 scale; 255 / 255 is integer division giving exactly 1, while the
    /// others divide by a float, e.g. 145 / 255.0f is about 0.57.
    /// </summary>
    public static Color selected_object_color = new Color(255 / 255, 145 / 255.0f, 30 / 255.0f, 0.75f);
    public static string submodelanimation = "submodel";
    public static bool Track_Found = false;
    public static string pid_key = "#";
    public static string picture_key = "picture";
    public static string product_key = "product";

    /// <summary>
    /// 照片保存文件夹名称
    /// </summary>
    public static string photo_save_folder = "Galbevel";


    public static string LoadingUrl_android = "http://api.shop-service.example/master/getconfig?os=android";
    public static string LoadingUrl_ios = "http://api.shop-service.example/master/getconfig?os=ios";
    public static string UpdateAppUrl = "";

    public static float spanTime = 0.1f;
    public static float overTime = 20;
    /// <summary>
    /// 首页滚动Banner接口
    /// </summary>
    public static string homePageRoll_url = "http://api.shop-service.example/master/gethotbannerlist?from=1&to=10";
    /// <summary>
    /// 橱窗品牌套装
    /// </summary>
    public static string funitureSuit_url = "http://api.shop-service.example/Master/gethotproductlist?";
    /// <summary>
    /// 套装详情
    /// </summary>
    public static string funitureProduct_url = "http://api.shop-service.example/master/getfurnituregroup?";
    /// <summary>
    /// 市场浏览产品接口
    /// </summary>
    public static string picturedetail_url = "http://api.shop-service.example/master/getpicturedetails?";
    /// <summary>
    /// 橱窗品牌列表域名
    /// </summary>
    public static string BrandSelect_url = "http://api.shop-service.example/master/getsellerlist?";
    /// <summary>
    /// 橱窗产品域名
    /// </summary>
    public static string BrandProductList_url = "http://api.shop-service.example/master/getproductlist?";
    /// <summary>
    /// 搜索方法域名
    /// </summary>
    public static string Search_url = "http://api.shop-service.example/master/search?";
    /// <summary>
    /// 市场筛选接口
    /// </summary>
    public static string AreaSelect_url = "http://api.shop-service.example/master/searcharea?";
    /// <summary>
    /// 特卖会接口
    /// </summary>
    public static string sale_advertise_url = "";
    #region

    /// <summary>
    /// 判断UI对象处于的状态
    /// </summary>
    public static TouchState mTouchState = TouchState.Null;
    /// <summary>
    /// EasyTouch 控制对象状态
    /// </summary>
    public static EasyTouchState mEasyTouchState = EasyTouchState.Null;
    /// <summary>
    /// 橱窗panel状态
    /// </summary>
    public enum TouchState {
        Null = 0,
        HoverOnDeleteButton = 1,
    }
    /// <summary>
    /// Easytouch状态
    /// </summary>
    public enum EasyTouchState {
        Null = 0,
        Drag = 1,
    }
    #endregion

    #region

    /// <summary>
    /// Strips a leading Light or light (five characters) before lowering the case, so LightSofa
    /// gives icon_addr followed by sofaicon.jpg; other casings such as LIGHT are kept and only
    /// lowered.
    /// </summary>
    public static string getFurnitureIconAddr(string _modelname)
    {
        string name = _modelname;
        if (_modelname.StartsWith("Light"))
        {
            name = _modelname.Remove(0, 5);
        }
        else if (_modelname.StartsWith("light"))
        {
            name = _modelname.Remove(0, 5);
        }
        return icon_addr + name.ToLower() + "icon.jpg";
    }

    /// <summary>
    /// Prefixes the Android asset scheme directly, so path is expected to start with a slash, since
    /// none is added.
    /// </summary>
    public static string getPathFromStreamingAssetPath(string path)
    {
        return "file:///android_asset" + path;
    }

    public static string _base { get
        {
            return "http://assets.shop-storage.example/";
        }
    }

    /// <summary>
    /// Builds an asset bundle address under the android54 folder of _base, with no platform check
    /// and no test-server switch.
    /// </summary>
    public static string getAbURLForAssetBundle(string model_name)
    {
        return StaticFunctionList._base + "android54/" + model_name + ".assetBundle";
    }
    
    /// <summary>
    /// With the test server off, a ProductUrl stored in PlayerPrefs wins; on first read the live
    /// address is written there, so later reads come from PlayerPrefs and any other value stored
    /// under that key redirects every product request.
    /// </summary>
    public static string Base_url_porduct
    {
        get
        {
                if (useTestServer)
                {
                    return test_base_url + "master/getproduct?";
                }
                else
                {
                    if (PlayerPrefs.HasKey("ProductUrl"))
                    {
                        return PlayerPrefs.GetString("ProductUrl");
                    }
                    else
                    {
                        PlayerPrefs.SetString("ProductUrl", "http://api.shop-service.example/master/getproduct?");
                        return "http://api.shop-service.example/master/getproduct?";
                    }
                }
        }
    }

    /// <summary>
    /// Same value as Base_url_porduct, including its PlayerPrefs write on first read.
    /// </summary>
    public static string getBaseProductInfoJsonURL()
    {
        return Base_url_porduct;
    }

    public static string getProductInfosPostAddress()
    {
        if (useTestServer)
        {
            return test_base_url + "master/get_collect";
        }
        else
        {
            return "http://api.shop-service.example/master/get_collect";
        }
    }

    /// <summary>
    /// No PlayerPrefs override here, unlike the product and feedback addresses.
    /// </summary>
    public static string Base_url_picture
    {
        get
        {
            if (useTestServer)
            {
                return test_base_url + "master/getpicturedetails?";
            }
            else
            {
                return "http://api.shop-service.example/master/getpicturedetails?";
            }
        }
    }

    public static string getBasePictureInfoJsonURL()
    {
        return Base_url_picture;
    }
    
    /// <summary>
    /// Like Base_url_porduct it honours a FeedBackUrl stored in PlayerPrefs, but it never writes
    /// the default back.
    /// </summary>
    public static string base_url_feedback
    {
        get
        {
                if (useTestServer)
                {
                    return test_base_url + "master/feedback";
                }
                else
                {
                    if (PlayerPrefs.HasKey("FeedBackUrl"))
                    {
                        return PlayerPrefs.GetString("FeedBackUrl");
                    }
                    else
                    {
                        return "http://api.shop-service.example/master/feedback";
                    }

                }
        }
    }

    public static string getFeedbackURL()
    {
        return base_url_feedback;
    }

    /// <summary>
    /// 收藏URL
    /// </summary>
    /// <returns></returns>
    public static string getFavoriteChangeBaseUrl()
    {
        if (useTestServer)
        {
            return test_base_url +"master/addfavorite?";
        }
        else
        {
            return "http://api.shop-service.example/master/addfavorite?";
        }
    }

    /// <summary>
    /// 增加家具至收藏夹
    /// </summary>
    public static void addProductPara(ProductPara _para)
    {
        if (ElraNix.Data.DBManager.instance == null || _para == null)
        {
            return;
        }
        if (ElraNix.Data.DBManager.instance.HaveProductInfo(_para.product_id))
        {
            if (MainUI.instance != null) MainUI.instance.confirmAlreadyAddToFavoritePrevious();
        }
        else if (ElraNix.Data.DBManager.instance.saveProductInfo(_para))
        {
            if (MainUI.instance != null) MainUI.instance.confirmAddToFavorite();
            FurnitureSuitController.staticUpdateData(_para.product_id, _para.likeNum);
        }
    }

    /// <summary>
    /// 增加图片至收藏夹
    /// </summary>
    public static void addProductPara(PicturePara _para)
    {
        if (ElraNix.Data.DBManager.instance == null || _para == null)
        {
            return;
        }
        if (ElraNix.Data.DBManager.instance.HavePictureInfo(_para.pictureId))
        {
            if (MainUI.instance != null) MainUI.instance.confirmAlreadyAddToFavoritePrevious();
        }
        else if (ElraNix.Data.DBManager.instance.savePictureInfo(_para))
        {
            if (MainUI.instance != null) MainUI.instance.confirmAddToFavorite();
            FurnitureSuitController.staticUpdateData(_para.pictureId, _para.favorite);
        }
    }

    /// <summary>
    /// 保存目录
    /// </summary>
    /// <returns></returns>
    public static string getDirectoryForPhotoSaveAndLoad(string folder = "Galbevel")
    {

        string folderPath = null;
        if (Application.platform == RuntimePlatform.Android)
        {
            string FolderName = "/../../../../DCIM/" + folder + "/";
            string mPath = Application.persistentDataPath + FolderName;
            folderPath = (Path.GetDirectoryName(mPath));
        }
        return folderPath;
    }

    /// <summary>
    /// The test variant reads a plain text file on the storage host; the live variant returns
    /// LoadingUrl_android, which other code may reassign since it is a public static field.
    /// </summary>
    public static string GetLoadingDataUrl_android()
    {
        if (useTestServer)
        {
            return @"http://test.shop-storage.example/versionfile/android.txt";
        }
        else
        {
            return LoadingUrl_android;
        }
    }
    /// <summary>
    /// Same switch as the Android getter, using LoadingUrl_ios for the live branch.
    /// </summary>
    public static string GetLoadingDataUrl_ios()
    {
        if (useTestServer)
        {
            return @"http://test.shop-storage.example/versionfile/ios.txt";
        }
        else
        {
            return LoadingUrl_ios;
        }
    }


    /// <summary>
    /// Unlike most getters, the live branch is built from base_url rather than a full literal
    /// address.
    /// </summary>
    public static string GetAppUpdateUrl()
    {
        if (useTestServer)
        {
            return test_base_url + "master/version";
        }
        else
        {
            return base_url + "master/version";
        }
    }
    
    /// <summary>
    /// Android returns the identifier whole; every other platform keeps only its first 32
    /// characters.
    /// </summary>
    public static string getDeviceUniqueId()
    {
        if (Application.platform == RuntimePlatform.Android) return SystemInfo.deviceUniqueIdentifier;
        return SystemInfo.deviceUniqueIdentifier.Substring(0, 32);
    }

    public static string getClickUrl()
    {
        if (useTestServer)
        {
            return test_base_url + "master/clickproduct?";
        }
        else
        {
            return "http://api.shop-service.example/master/clickproduct?";
        }
    }

    public static int getIntervalByMin()
    {
        //按十分钟一次的计算
        //1为10分钟 86400/(24*3)=14400=60*24*10
        return 10;
    }
    public static int getRefreshTimeInterval()
    {
        return 1; // 一天刷新一次
    }

    /// <summary>
    /// get首页滚动URL
    /// </summary>
    /// <returns></returns>
    public static string GethomePageRoll_url()
    {
        if (useTestServer)
        {
            return test_base_url + "master/gethotbannerlist?from=1&to=10";
        }
        else
        {
            return homePageRoll_url;
        }
    }
    /// <summary>
    /// get橱窗套装URL
    /// </summary>
    /// <returns></returns>
    public static string Getfunituresuit_url()
    {
        if (useTestServer)
        {
            return test_base_url + "Master/gethotproductlist?";
        }
        else
        {
            return funitureSuit_url;
        }
    }
    /// <summary>
    /// get橱窗单品URL
    /// </summary>
    /// <returns></returns>
    public static string GetfunitureProduct_url()
    {
        if (useTestServer)
        {
            return test_base_url + "Master/getfurnituregroup?";
        }
        else
        {
            return funitureProduct_url;
        }
    }

    /// <summary>
    /// get画册URL
    /// </summary>
    /// <returns></returns>
    public static string GetPicture_url()
    {
        if (useTestServer)
        {
            return test_base_url + "master/getpicturedetails?";
        }
        else
        {
            return picturedetail_url;
        }
    }

    /// <summary>
    /// get橱窗品牌列表URL
    /// </summary>
    /// <returns></returns>
    public static string GetBrandSelect_url()
    {
        if (useTestServer)
        {
            return test_base_url + "master/getsellerlist?";
        }
        else
        {
            return BrandSelect_url;
        }
    }

    /// <summary>
    /// get橱窗产品URL
    /// </summary>
    /// <returns></returns>
   public static string GetBrandProductList_url()
    {
        if (useTestServer)
        {
            return test_base_url + "master/getproductlist?";
        }
        else
        {
            return BrandProductList_url;
        }
    }

    /// <summary>
    /// 获取搜素Url
    /// </summary>
    /// <returns></returns>
    public static string GetSearch_url()
    {
        if (useTestServer)
        {
            return test_base_url + "master/search?";
        }
        else
        {
            return Search_url;
        }
    }
    /// <summary>
    /// getBanner筛选URL
    /// </summary>
    /// <returns></returns>
    public static string GetAreaSelect_url()
    {
        if (useTestServer)
        {
            return test_base_url + "master/searcharea?";
        }
        else
        {
            return AreaSelect_url;
        }
    }
    /// <summary>
    /// Returns the field as currently set, with no test-server switch.
    /// </summary>
    public static string GetSale_advertise_url()
    {
        return sale_advertise_url;
    }
    #endregion

    #region
    /// <summary>
    /// 进行保存截图操作 接口
    /// </summary>
    /// <param name="_tex"></param>
    /// <param name="iconName"></param>
    public static void SaveTextures(Texture2D _tex, string iconName)
    {
        byte[] bytes = _tex.EncodeToJPG();
        string fileName = StaticFunction.GetPersistentDataPath() + iconName + ".jpg";
        File.WriteAllBytes(fileName, bytes);
    }

    /// <summary>
    /// 翻转图片
    /// </summary>
    /// <param name="otexture"></param>
    /// <returns></returns>
    public static Texture2D flipTexture(Texture2D otexture)
    {
        if (otexture == null) return null;
        int width = otexture.width;
        int height = otexture.height;
        Texture2D flipedTexture = new Texture2D(otexture.width, otexture.height);
        for (int iy = 0; iy < height; ++iy)
        {
            for (int ix = 0; ix < width; ++ix)
            {
                flipedTexture.SetPixel(ix, iy, otexture.GetPixel(ix, height - iy - 1));
            }
        }
        return flipedTexture;
    }

    /// <summary>
    /// 翻转指定区域的图片
    /// </summary>
    /// <param name="otexture"></param>
    /// <returns></returns>
    public static Texture2D flipTextureRect(Texture2D otexture,Rect rect)
    {
        if (otexture == null) return null;
        int width = (int)rect.width;
        int height = (int)rect.height;
        int _x = (int)rect.x;
        int _y = (int)rect.y;
        Texture2D flipedTexture = new Texture2D(width, height);
        for (int iy = 0; iy < height; ++iy)
        {
            for (int ix = 0; ix < width; ++ix)
            {
                flipedTexture.SetPixel(ix, height - iy -1 , otexture.GetPixel(_x + ix, _y + iy));
            }
        }
        return flipedTexture;
    }

    /// <summary>
    /// 异常数据，进行异常数据捕获
    /// </summary>
    /// <param name="_json"></param>
    /// <param name="_key"></param>
    /// <returns></returns>
    public static string getJsonData(LitJson.JsonData _json, string _key)
    {
        if (_json.Keys.Contains(_key))
        {
            if (_json[_key] == null) return null;
            else if (_json[_key].ToString().Trim() == "") return null;
            return _json[_key].ToString().Trim();

        }
        return null;
    }
    /// <summary>
    /// True only when the trimmed value reads exactly true or True; a missing key, a null value or
    /// any other text such as TRUE or 1 gives false.
    /// </summary>
    public static bool getBoolJsonData(LitJson.JsonData _json, string _key)
    {
        string _value = null;
        if (_json.Keys.Contains(_key))
        {
            if (_json[_key] == null) return false;
            _value = _json[_key].ToString().Trim();

        }
        else return false;
        if (_value == "true" || _value == "True") return true;
        else return false;
    }
    #endregion

    #region

    /// <summary>
    /// 实例化一个画框
    /// </summary>
    /// <param name="_frame_width"></param>
    /// <param name="_frame_height"></param>
    /// <param name="_frame_url"></param>
    /// <param name="_picture_width"></param>
    /// <param name="_picture_height"></param>
    /// <param name="_picture_url"></param>
    /// <returns></returns>
    public static GameObject createPictureWithFrame(float _frame_width, float _frame_height, string _frame_url, float _picture_width, float _picture_height, string _picture_url)
    {
        GameObject _obj = GameObject.Instantiate<GameObject>(MainUI.instance.wallFrame_Go);
        if (_obj == null) return null;
        else
        {
            CreatMural cm = _obj.GetComponent<CreatMural>();
            cm.CombinationMural(_frame_width, _frame_height, _frame_url, _picture_width, _picture_height, _picture_url);
            return _obj;
        }
    }

    /// <summary>
    /// Loads the asset named modelname from the bundle and instantiates it, casting the clone to
    /// GameObject.
    /// </summary>
    public static GameObject instantiateModel(AssetBundle mAssetBundle, string modelname)
    {
        return (GameObject)GameObject.Instantiate(mAssetBundle.LoadAsset(modelname));
    }
    public static GameObject cloneModel(GameObject _obj)
    {
        return GameObject.Instantiate<GameObject>(_obj);
    }

    /// <summary>
    /// Same as createPictureWithFrame but clones the given _obj instead of the MainUI prefab.
    /// </summary>
    public static GameObject createPictureWithFrameObject(float _frame_width, float _frame_height, string _frame_url, float _picture_width, float _picture_height, string _picture_url, GameObject _obj)
    {
        GameObject _wall_obj = GameObject.Instantiate<GameObject>(_obj);
        if (_wall_obj == null) return null;
        else
        {
            CreatMural cm = _wall_obj.GetComponent<CreatMural>();
            cm.CombinationMural(_frame_width, _frame_height, _frame_url, _picture_width, _picture_height, _picture_url);
            return _wall_obj;
        }
    }
    /// <summary>
    /// Clones the same wall frame prefab but calls DirectCreatMural, which receives only the
    /// picture URL and size.
    /// </summary>
    public static GameObject createPictureWithoutFrame(float _picture_width, float _picture_height, string _picture_url)
    {
        GameObject _obj = GameObject.Instantiate<GameObject>(MainUI.instance.wallFrame_Go);
        if (_obj == null) return null;
        else
        {
            CreatMural cm = _obj.GetComponent<CreatMural>();
            cm.DirectCreatMural(_picture_url, _picture_width, _picture_height);
            return _obj;
        }
    }
    #endregion

    /// <summary>
    /// Asks Unity to unload assets nothing references any more, then forces a full garbage
    /// collection.
    /// </summary>
    public static void CleanMemory()
    {
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }

    public static string GetClassifyCategory()
    {
        if (useTestServer)
        {
            return test_base_url + "master/goodscategory";
        }
        else
        {
            return base_url + "master/goodscategory";
        }
    }

    /// <summary>
    /// Joins host, a dot and _url with nothing between, so a _url of /img/a.jpg gives the host
    /// followed by ./img/a.jpg.
    /// </summary>
    public static string GetImageUrl(string _url)
    {
        if (useTestServer)
        {
            return test_base_url + "." + _url;
        }
        else
        {
            return base_url + "." + _url;
        }
    }
}
