/*
 * Refreshes a product's favorite count and status from the product info service, at most once per
 * refresh interval. On a successful reply with code "0", it saves the product through DBManager
 * and passes it to refreshDataToInterface. The caller's interface enum and UI object are kept in
 * shared fields, so a later call replaces them.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

using iBoxDB.LocalServer;
using lanravan;
using LitJson;
using EnhancedScrollerDemos.MultipleCellTypesDemo;

/// <summary>
/// Identifies which screen asked for a refresh; Null is the default before any request.
/// </summary>
public enum UpdateInterfaceEnum
{
    Null = 0,
    AgumentedDraw = 1,
    LightingDraw = 2,
    ProductDetail = 3
}

public partial class ProductInfoUpdater : MonoBehaviour
{

    public static ProductInfoUpdater instance;
    /// <summary>
    /// Both fields are set by refreshProductInfo for the request being started, and a later call
    /// overwrites them even while an earlier request is still running.
    /// </summary>
    private UpdateInterfaceEnum currentUpdateInterface = UpdateInterfaceEnum.Null;
    private GameObject refresh_ui;

    void Awake()
    {
        instance = this;
    }
    // Use this for initialization
    void Start()
    {

    }


    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// expand 4  refreshProductInfo
    /// </summary>
    public void refreshProductInfo(ProductPara _para, GameObject _obj,UpdateInterfaceEnum _enum)
    {

        // The request is skipped while the last successful refresh is within
        // getRefreshTimeInterval minutes. pre_refresh_time moves forward only on success, so a
        // failed refresh is retried on the next call.
        if((DateTime.Now - _para.pre_refresh_time).TotalMinutes <= StaticFunctionList.getRefreshTimeInterval())
        {
            return;
        }
        currentUpdateInterface = _enum;
        refresh_ui = _obj;
        StartCoroutine("refreshProductInfoThread", _para);

    }

    /// <summary>
    /// 取商品的最新收藏数与状态，更新收藏数据库与界面
    /// </summary>
    IEnumerator refreshProductInfoThread(ProductPara _para)
    {
        WWW www = new WWW(StaticFunctionList.getBaseProductInfoJsonURL() + "code=" + _para.product_id);
        yield return www;
        if (www.error == null)
        {
            JsonData json = JsonMapper.ToObject(www.text);
            if (json != null && ProductInfoParse.getJsonData(json, "code") == "0")
            {
                _para.likeNum = int.Parse(ProductInfoParse.getJsonData(json["data"], "favorite"));
                _para.status = ProductInfoParse.getJsonData(json["data"], "status");
                _para.pre_refresh_time = DateTime.Now;
                ElraNix.Data.DBManager.updateProductPara(_para);
                refreshDataToInterface(_para);
            }
        }
        www.Dispose();
    }

    public void refreshDataToInterface(ProductPara _para)
    {


    }


}
