/*
 * Builds hard-coded sample product and house data and hands it to other scenes and components for
 * manual testing. LoadAR and LoadVRFunction first store sample data in static fields of
 * VuforiaLoadThread and LoadVR, then start a coroutine that loads a scene asynchronously. The data
 * is stored before loading so the new scene can read it once it activates. The static factory
 * methods fill the data objects field by field, and most of them also log a LitJson serialization
 * of the result for inspection.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Galbevel.Data;
using LitJson;
using ElraNix.Data;
using EnhancedScrollerDemos.MultipleCellTypesDemo;
using UnityEngine.SceneManagement;
using Galbevel.Common;

public class TestMergeApp: MonoBehaviour
{
    #region 底层单例实现
    /// <summary>
    /// Assigned in Awake, so it stays null until an instance has woken; if several instances exist,
    /// the last one to wake wins.
    /// </summary>
    public static TestMergeApp instance;
    #endregion

    private void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start()
    {

    }

    /// <summary>
    /// 测试加载AR界面
    /// </summary>
    public void LoadAR()
    {
        // Set before the coroutine starts, so the product list is already in place when the loaded
        // scene activates and reads it.
        VuforiaLoadThread.m_pProductList = CreateTestProductParaList();
        StartCoroutine(LoadARThread());
    }

    /// <summary>
    /// 协程 异步载入AR界面
    /// </summary>
    /// <returns></returns>
    IEnumerator LoadARThread()
    {
        // Additive mode keeps the current scene loaded and adds the AR scene on top of it.
        AsyncOperation async = SceneManager.LoadSceneAsync("MergeApp2",LoadSceneMode.Additive);
        // While activation is held back, Unity stops reported progress at 0.9 once loading is
        // done. This makes the loop below a wait for the load to finish, after which activation is
        // released.
        async.allowSceneActivation = false;
        while (async.progress < 0.9f)
        {
            yield return new WaitForEndOfFrame();//(0.9)
        }
        async.allowSceneActivation = true;
        // Yielding the operation resumes the coroutine only after the scene has finished
        // activating.
        yield return async;
    }

    /// <summary>
    /// 测试加载VR界面
    /// </summary>
    public void LoadVRFunction()
    {
        // Same order as LoadAR: the house data is stored first so the VR scene can pick it up
        // after activation.
        LoadVR.m_pHouseDetailsData2 = GetHouseDetailsData2();
        StartCoroutine(LoadVRThread());
    }

    /// <summary>
    /// 协程 异步载入VR界面
    /// </summary>
    /// <returns></returns>
    public IEnumerator LoadVRThread()
    {
        // No mode is given, so Unity loads this scene in Single mode, replacing the loaded scenes
        // instead of adding to them as LoadARThread does.
        AsyncOperation async = SceneManager.LoadSceneAsync("InitVR");
        async.allowSceneActivation = false;
        while (async.progress < 0.9f)
        {
            yield return new WaitForEndOfFrame();//(0.9)
        }
        async.allowSceneActivation = true;
        yield return async;
    }


    /// <summary>
    /// 测试数据 保存备用
    /// </summary>
    public void ShowTestData()
    {
        Debug.Log("ShowTestData!!!");
        // Model creation is skipped when no ModelManager5 instance exists; only the log line above
        // is written in that case.
        if (ModelManager5.instance != null)
        {
            List<ProductPara> aList= CreateTestProductParaList();
            ModelManager5.instance.createModelInfos(aList);
        }
        
    }

    /// <summary>
    /// 测试下载VR数据用
    /// </summary>
    /// <returns></returns>
    public static HouseDetailsData2 GetHouseDetailsData2()
    {
        // Fields set to null are left for GetHouseDetailsData2 on VRContentData to handle; that
        // conversion produces the returned value.
        VRContentData aVRContentData = new VRContentData();
        aVRContentData.house_id = "1993";
        aVRContentData.house_json = null;      
        aVRContentData.asset_ios = "http://vr-assets.example/Uploads/asset_ios/2017-03-10/DEMO_K_ROOM1489135477312.assetBundle";
        aVRContentData.asset_android = "http://vr-assets.example/Uploads/asset_android/2017-01-22/DEMO_K_ROOM1485056416747.assetBundle";
        aVRContentData.name = "示例楼盘-K户型-演示样板间";
        aVRContentData.painthousejson = null;
        aVRContentData.update_time = null;
        aVRContentData.is_favorite = null;
        return aVRContentData.GetHouseDetailsData2();
    }

    /// <summary>
    /// Builds an "ar" message whose product entries keep their dimensions as strings, unlike the
    /// numeric fields of ProductPara.
    /// </summary>
    public static GalbevelReceiveARMsg CreateTestGalbevelReceiveARMsg()
    {
        GalbevelReceiveARMsg aGalbevelReceiveMsg = new GalbevelReceiveARMsg();
        aGalbevelReceiveMsg.type = "ar";
        aGalbevelReceiveMsg.productlist = new List<ARContentData>();

        ARContentData aARContentData1 = new ARContentData();
        aARContentData1.icon_url = "http://product-images.example/Upload/product/img/{4E8D3778-AA19-3FFB-B02F-9DE305216850}.png";
        aARContentData1.unique_model_name = "PSJJ_004_S";
        aARContentData1.product_height = "60";
        aARContentData1.product_length = "70";
        aARContentData1.product_width = "80";
        aARContentData1.product_id = "1";
        
        aGalbevelReceiveMsg.productlist.Add(aARContentData1);

        ARContentData aARContentData2 = new ARContentData();
        aARContentData2.icon_url = "http://product-images.example/Upload/product/img/{198919F3-A12B-ADE8-C92E-4B98C15529EB}.png";
        aARContentData2.unique_model_name = "KM_DS_040_s";
        aARContentData2.product_height = "120";
        aARContentData2.product_length = "130";
        aARContentData2.product_width = "140";
        aARContentData2.product_id = "2";
        
        // Serialized only for the log; the returned object is not changed by this.
        string json = JsonMapper.ToJson(aGalbevelReceiveMsg);
        UnityEngine.Debug.Log("### GalbevelReceiveMsg" +   json);
        return aGalbevelReceiveMsg;
    }

    /// <summary>
    /// Builds a "vr" message holding one room entry, then logs its JSON.
    /// </summary>
    public static GalbevelReceiveVRMsg CreateTestGalbevelReceiveVRMsg()
    {
        GalbevelReceiveVRMsg aGalbevelReceiveMsg = new GalbevelReceiveVRMsg();
        aGalbevelReceiveMsg.type = "vr";
        aGalbevelReceiveMsg.roominfo = new List<VRContentData>();

        VRContentData aVRContentData = new VRContentData();
        
        aVRContentData.house_id = "1993";
        aVRContentData.house_json = null;
        aVRContentData.asset_ios = "http://vr-assets.example/Uploads/asset_ios/2017-03-10/DEMO_K_ROOM1489135477312.assetBundle";
        aVRContentData.asset_android = "http://vr-assets.example/Uploads/asset_win/2018-09-27/demo1538013048435.assetBundle";   
        aVRContentData.name = "示例楼盘-K户型-演示样板间";
        aVRContentData.painthousejson = null;
        aVRContentData.update_time = null;
        aVRContentData.is_favorite = null;
        aGalbevelReceiveMsg.roominfo.Add(aVRContentData);
        string json = JsonMapper.ToJson(aGalbevelReceiveMsg);
        UnityEngine.Debug.Log("### GalbevelReceiveMsg" + json);
        return aGalbevelReceiveMsg;
    }

    /// <summary>
    /// Returns two products with numeric dimensions and isRealViewReady set, logging the whole list
    /// as JSON.
    /// </summary>
    public static List<ProductPara> CreateTestProductParaList()
    {
        List<ProductPara> aList = new List<ProductPara>();
        ProductPara aProductPara1 = new ProductPara();
        aProductPara1.icon_url = "http://product-images.example/Upload/product/img/{4E8D3778-AA19-3FFB-B02F-9DE305216850}.png";
        // The icon name is taken from the URL: the path and the ".png" extension are stripped, so
        // only the final segment, including its braces, is left.
        aProductPara1.icon_name = System.IO.Path.GetFileNameWithoutExtension(aProductPara1.icon_url);
        aProductPara1.product_name = "测试产品1";
        aProductPara1.unique_model_name = "XLJT_018_s";
        aProductPara1.product_height = 60;
        aProductPara1.product_length = 70;
        aProductPara1.product_width = 80;
        aProductPara1.product_id = "1";
        aProductPara1.isRealViewReady = true;

        aList.Add(aProductPara1);
        ProductPara aProductPara2 = new ProductPara();
        aProductPara2.icon_url = "http://product-images.example/Upload/product/img/{198919F3-A12B-ADE8-C92E-4B98C15529EB}.png";
        aProductPara2.icon_name = System.IO.Path.GetFileNameWithoutExtension(aProductPara2.icon_url);
        aProductPara2.product_name = "测试产品2";
        aProductPara2.unique_model_name = "KM_DS_040_s";
        aProductPara2.product_height = 120;
        aProductPara2.product_length = 130;
        aProductPara2.product_width = 140;
        aProductPara2.product_id = "2";
        aProductPara2.isRealViewReady = true;

        aList.Add(aProductPara2);
        string json = JsonMapper.ToJson(aList);
        UnityEngine.Debug.Log("### Json: " + json);
        return aList;
    }
}
