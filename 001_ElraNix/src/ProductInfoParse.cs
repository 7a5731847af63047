/*
 * Turns a scanned link or a typed code into a request to the product or picture info service,
 * reads the JSON reply into a ProductPara or PicturePara, and passes it to the matching detail
 * page. parseState is set to Parsing when a request starts. It is checked again just before the
 * page is filled, so a page is filled only while that state still holds. The request coroutines
 * end by setting it to Parsed. Replies with a nonzero code show a message through MainUI and raise
 * the static onParseError event. The same component also sends favorite changes and throttled
 * click reports to the server.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

using LitJson;

using iBoxDB.LocalServer;
using lanravan;
using EnhancedScrollerDemos.MultipleCellTypesDemo;

public partial class ProductInfoParse : MonoBehaviour
{

    ///不同解析state
    public ParseStateEnum parseState = ParseStateEnum.NotStart;
    public ParseErrorEnum parseError = ParseErrorEnum.Null;
    public string parse_error_str = "";
    /// <summary>
    /// Raised with no arguments after a reply with a nonzero code, and after a picture request
    /// fails on the network; each raise checks for subscribers first, since invoking a null event
    /// throws.
    /// </summary>
    public static event Action onParseError;
    /// <summary>
    /// Set in Awake, so it holds the most recently awakened component and is null before any Awake
    /// has run.
    /// </summary>
    public static ProductInfoParse instance;

    //expand 1----- add ClickNum
    public Dictionary<string, DateTime> click_product_dict = null;


    /// <summary>
    /// Picks the request by what the scanned text contains, checking the product key first, then
    /// the picture key, then any '#'. Text that contains both keys goes to the product service. The
    /// id is the part after the last '#', and a null id leaves the query as a bare "code=", because
    /// concatenating null adds nothing.
    /// </summary>
    public void ProductInfoParseFromURL(String _url)
    {

        // Set before the coroutine starts; the coroutine fills the detail page only if the state
        // is still Parsing when the reply has been read.
        parseState = ParseStateEnum.Parsing;
        string webUrl = null;

        if(_url.Contains(StaticFunctionList.product_key))
        {
            webUrl = StaticFunctionList.getBaseProductInfoJsonURL() + "code=" + getProductIdfromUrl(_url);
            StartCoroutine(getProductInfoAndDisplayWithProductDetailsUI(webUrl));
        }

        else if(_url.Contains(StaticFunctionList.picture_key))
        {
            webUrl = StaticFunctionList.getBasePictureInfoJsonURL() + "code=" + getProductIdfromUrl(_url);
            StartCoroutine(getPictureInfoAndDisplayWithProductDetailsUI(webUrl));
        }
        else if(_url.Contains("#"))
        {
            // Text with neither key but with a '#' is sent as a product request;
            // getProductIdfromUrl still returns null unless the text contains pid_key, which gives
            // an empty code.
            webUrl = StaticFunctionList.getBaseProductInfoJsonURL() + "code=" + getProductIdfromUrl(_url);
            StartCoroutine(getProductInfoAndDisplayWithProductDetailsUI(webUrl));
        }
        else
        {
            // For unrecognised text, the wrong-code message is shown only when MainUI exists, the
            // state goes back to NotStart and no request is made.
            string NewsStr = "请扫描正确的二维码!";
            if(MainUI.instance != null)
            {
                StartCoroutine(MainUI.instance.SetObjFalse(MainUI.instance.Wrong_code_news, MainUI.instance.Wrong_code_newsText,
                                                           NewsStr));
            }
            parseState = ParseStateEnum.NotStart;
            return;
        }

    }

    /// <summary>
    /// Builds the product request for the typed code, shows the busy note and sends it as the
    /// scanned product links are sent.
    /// </summary>
    public void ProductInfoParseFromCode(string _code)
    {
        Debug.Log("ProductInfoParseFromCode: " + _code);
        parseState = ParseStateEnum.Parsing;
        // The returned URL is the product info base URL followed by "code=" and the typed code.
        String webUrl = getProductInfoFromid(_code, "deviceidtest");


        // This note is hidden by setNoteNews(false, null) inside the coroutine's code "0" branch.
        MainUI.instance.setNoteNews(true, "正在处理中......");
        StartCoroutine(getProductInfoAndDisplayWithProductDetailsUI(webUrl));
    }

    void Awake()
    {
        // Awake runs before any Start, so other components can read ProductInfoParse.instance from
        // their own Start.
        instance = this;
   

     }


    public static ProductPara parseJsonToProductPara(String _json)
    {

        return null;
    }

    /// <summary>
    /// 此方法作废。
    /// </summary>
    public static string getProductJsonFileUrl(string _qr_url, string _device_id = "deviceidtest")
    {

        // The id comes from getProductIdfromUrl, so a link without pid_key gives a URL ending in
        // an empty code.
        return getProductInfoFromid(getProductIdfromUrl(_qr_url), _device_id);
    }



    /// <summary>
    /// Returns the product info base URL with "code=" and the id appended. When PlayerPrefs has no
    /// "deviceid" yet, it stores SystemInfo.deviceUniqueIdentifier under that key. Both branches
    /// take the first ten characters, so an identifier shorter than ten characters makes Substring
    /// throw ArgumentOutOfRangeException.
    /// </summary>
    public static string getProductInfoFromid(string _product_id, string _device_id = "deviceidtest")
    {
        if(PlayerPrefs.HasKey("deviceid"))
        {
            _device_id = PlayerPrefs.GetString("deviceid").Substring(0, 10);
        }
        else
        {
            string _deviceid = SystemInfo.deviceUniqueIdentifier;
            if(_deviceid != null)
            {
                PlayerPrefs.SetString("deviceid", _deviceid);
                _device_id = _deviceid.Substring(0, 10);
            }
        }
        String url = StaticFunctionList.getBaseProductInfoJsonURL() + "code=" + _product_id;
        Debug.Log("Product Url : " + url);
        return url;
    }


    /// <summary>
    /// Requests picture info, builds a PicturePara from the reply's data object and opens the
    /// picture detail page. A literal "null" body, code "4", any other code and a network error
    /// each show a message instead. On every path that does not throw, the WWW is disposed and
    /// parseState becomes Parsed at the end.
    /// </summary>
    IEnumerator getPictureInfoAndDisplayWithProductDetailsUI(string _url)
    {
        Debug.Log("url=====>" + _url);
        WWW productJson = new WWW(_url);

        // Yielding the WWW suspends the coroutine until the download finishes or fails.
        yield return productJson;

        Debug.Log(productJson.text + "json.text");
        if(productJson.error == null)
        {
            // Trimmed so that a "null" body with surrounding whitespace still matches the next
            // check.
            string jsonStr = productJson.text.Trim();

            // A "null" body shows the product-error message for one second and then hides it, but
            // only when MainUI exists.
            if(jsonStr == "null") //产品不存在，或刷新后产品下架
            {
                if(MainUI.instance != null)
                {


                    MainUI.instance.Wrong_code_newsText.text = "产品信息错误 ！";
                    MainUI.instance.Wrong_code_news.SetActive(true);

                    yield return new WaitForSeconds(1.0f);

                    MainUI.instance.Wrong_code_news.SetActive(false);

                    continueScan();
                }

            }
            else
            {
                JsonData jsonInfo_json = JsonMapper.ToObject(jsonStr);


                // code is compared through ToString, so a numeric 0 and a string "0" both count as
                // success.
                if(jsonInfo_json["code"].ToString().Equals("0"))

                {
                    Debug.Log(jsonInfo_json["code"]);
                    Debug.Log(jsonInfo_json["message"]);
                    Debug.Log(jsonInfo_json["data"]);
                    JsonData productPara_json = jsonInfo_json["data"];
                    Debug.Log("解析壁画");
                    PicturePara pictureParameters = new PicturePara();

                    pictureParameters.seller = StaticFunctionList.getJsonData(productPara_json, "sellerName");

                    //store
                    pictureParameters.store_phone = StaticFunctionList.getJsonData(productPara_json, "sellerPhone");
                    pictureParameters.store_mobile = StaticFunctionList.getJsonData(productPara_json, "sellerMobile");
                    pictureParameters.storeAddress = StaticFunctionList.getJsonData(productPara_json, "sellerAddress");
                    //product
                    pictureParameters.pictureName = StaticFunctionList.getJsonData(productPara_json, "pictureName");
                    pictureParameters.pictureId = StaticFunctionList.getJsonData(productPara_json,
                                                                "pictureCode");

                    pictureParameters.description = StaticFunctionList.getJsonData(productPara_json,
                                                                "description");



                    pictureParameters.pictureUrl = StaticFunctionList.getJsonData(productPara_json,
                                                                     "pictureUrl");

                    pictureParameters.picturebannerImage = StaticFunctionList.getJsonData(productPara_json,
                                                            "bannerImage");
                    // bannerImage is tried first, and banner_img is read only when that lookup
                    // gives null.
                    if(pictureParameters.picturebannerImage == null)//新旧banner地址key
                        pictureParameters.picturebannerImage = StaticFunctionList.getJsonData(productPara_json,
                                                                   "banner_img");

                    pictureParameters.pictureIcon = StaticFunctionList.getJsonData(productPara_json,
                                                                     "pictureIcon");

                    pictureParameters.style = StaticFunctionList.getJsonData(productPara_json, "style");
                    pictureParameters.picture_material = StaticFunctionList.getJsonData(productPara_json,
                                                                     "productMaterial");
                    pictureParameters.shape = StaticFunctionList.getJsonData(productPara_json,
                                                                     "shape");
                    // Each number is parsed only when its lookup is not null. Text that is not an
                    // integer makes int.Parse throw, which ends the coroutine before the page is
                    // shown.
                    if(StaticFunctionList.getJsonData(productPara_json, "pictureWidth") != null)
                    {
                        pictureParameters.pictureWidth = int.Parse(StaticFunctionList.getJsonData(productPara_json, "pictureWidth"));
                    }
                    if(StaticFunctionList.getJsonData(productPara_json, "pictureHeight") != null)
                    {
                        pictureParameters.pictureHeight = int.Parse(StaticFunctionList.getJsonData(productPara_json, "pictureHeight"));
                    }

                    if(StaticFunctionList.getJsonData(productPara_json, "favorite") != null)
                    {
                        pictureParameters.favorite = int.Parse(StaticFunctionList.getJsonData(productPara_json, "favorite"));
                    }

                    // The flag is true only when the lookup returns true; any other result gives
                    // false.
                    if(StaticFunctionList.getBoolJsonData(productPara_json, "hasPictureFrame") == true)
                    {
                        pictureParameters.hasPictureFrame = true;
                    }
                    else
                    {
                        pictureParameters.hasPictureFrame = false;
                    }

                    pictureParameters.status = StaticFunctionList.getJsonData(productPara_json, "status");
                    // expand 2 ----  check isOutOfStock From Server  
                    if(StaticFunctionList.getBoolJsonData(productPara_json, "isdelete") == true)
                    {
                        pictureParameters.isOutOfStock = true;
                    }
                    else
                    {
                        pictureParameters.isOutOfStock = false;
                    }

                    //frame
                    if(StaticFunctionList.getJsonData(productPara_json, "frameList") != null)
                    {
                        JsonData info = productPara_json["frameList"];
                        pictureParameters.pictureFrameCode = StaticFunctionList.getJsonData(info, "pictureFrameCode");
                        pictureParameters.pictureFrameUrl = StaticFunctionList.getJsonData(info, "pictureFrameUrl");
                        string _frameSize = StaticFunctionList.getJsonData(info, "frameWidth");
                        // A size given as a range keeps the value after the last '~': "20~35"
                        // splits into ["20","35"] and frameWidth becomes 35. A missing size gives
                        // 0, and plain text goes straight to float.Parse, which throws on
                        // non-numeric text.
                        if(_frameSize == null)
                        {
                            pictureParameters.frameWidth = 0;
                        }
                        else if(_frameSize.Contains("~"))
                        {
                            string[] strArray = _frameSize.Split('~');
                            pictureParameters.frameWidth = float.Parse(strArray[strArray.Length - 1]);
                        }
                        else
                        {
                            pictureParameters.frameWidth = float.Parse(_frameSize);
                        }
                        // frameHeight follows the same rules as frameWidth, reusing _frameSize.
                        _frameSize = StaticFunctionList.getJsonData(info, "frameHeight");
                        if(_frameSize == null)
                        {
                            pictureParameters.frameHeight = 0;
                        }
                        else if(_frameSize.Contains("~"))
                        {
                            string[] strArray = _frameSize.Split('~');
                            pictureParameters.frameHeight = float.Parse(strArray[strArray.Length - 1]);
                        }
                        else
                        {
                            pictureParameters.frameHeight = float.Parse(_frameSize);
                        }
                    }

                    // The picture page is brought forward first, and the page lookup and Init wait
                    // until the end of that frame.
                    UIManager.Instance.SetInterfaceForward(MainUI.instance.Picture_Detail_UI, false);
                    yield return new WaitForEndOfFrame();

                    Debug.Log("壁画解析完毕");

                    // 产品详情页面赋值
                    if(PictureDetails.PictureDetailsDict[PictureDetails.PictureDetailsType.pictureScan] != null)
                    {

                        MainUI.instance.setNoteNews(false, null);
                        // parseState is reset to NotStart before Init, so one request fills the
                        // page at most once, and only if nothing changed the state while the reply
                        // was pending.
                        if(parseState == ParseStateEnum.Parsing)
                        {
                            parseState = ParseStateEnum.NotStart;//不能什么时候建立界面
                            PictureDetails.PictureDetailsDict[PictureDetails.PictureDetailsType.pictureScan].Init(pictureParameters);
                        }

                    }
                    else
                    {
                        // When no scan page is registered, the busy note is hidden and no page is
                        // filled.
                        MainUI.instance.setNoteNews(false, null);
                        parseState = ParseStateEnum.NotStart;
                    }

                }
                else if(
                    (jsonInfo_json["code"].ToString().Equals("4")))
                {
                    string NewsStr = "商品已经下架，请联系商家处理！";
                    StartCoroutine(MainUI.instance.SetObjFalse(MainUI.instance.Wrong_code_news, MainUI.instance.Wrong_code_newsText, NewsStr));
                    continueScan();
                    if(onParseError != null)
                        onParseError();
                }
                else
                {
                    // Any other code shows a message chosen by the current UI in
                    // displayParseError.
                    displayParseError();

                    continueScan();
                    if(onParseError != null)
                        onParseError();
                }

            }

        }
        else
        {
            // A network error shows a message and, unlike the product path, also raises
            // onParseError.
            string NewsStr = "请检查网络";

            StartCoroutine(MainUI.instance.SetObjFalse(MainUI.instance.Wrong_code_news, MainUI.instance.Wrong_code_newsText, NewsStr));
            continueScan();
            if(onParseError != null)
                onParseError();
            Debug.Log("Get Product Json file Error:请检查网络11111111111111111111111 " + productJson.error);

        }
        // Parsed is set on success and failure alike.
        productJson.Dispose();
        parseState = ParseStateEnum.Parsed;
        yield return new WaitForEndOfFrame();
    }

    /// <summary>
    /// Product counterpart of the picture coroutine: it requests product info, fills a ProductPara
    /// and opens the product detail page. Its code "4" and network-error messages are awaited with
    /// yield return before continueScan runs, and a network error does not raise onParseError.
    /// </summary>
    IEnumerator getProductInfoAndDisplayWithProductDetailsUI(string _url)
    {
        Debug.Log("getProductInfo: url: " + _url);
        WWW productJson = new WWW(_url);

        yield return productJson;

        Debug.Log(productJson.text + "json.text");
        if(productJson.error == null)
        {
            string jsonStr = productJson.text.Trim();
            if(jsonStr == "null") //产品不存在，或刷新后产品下架
            {
                if(MainUI.instance != null)
                {


                    MainUI.instance.Wrong_code_newsText.text = "产品信息错误 ！";
                    MainUI.instance.Wrong_code_news.SetActive(true);

                    yield return new WaitForSeconds(1.0f);

                    MainUI.instance.Wrong_code_news.SetActive(false);

                    continueScan();
                }

            }
            else
            {
                JsonData jsonInfo_json = JsonMapper.ToObject(jsonStr);


                if(jsonInfo_json["code"].ToString().Equals("0"))

                {
                    JsonData productPara_json = jsonInfo_json["data"];

                    ProductPara productParameters = new ProductPara();
                    

                    // productCode becomes product_id, the key that addClickNum, the favorite calls
                    // and ProductInfoUpdater use later.
                    productParameters.product_id = StaticFunctionList.getJsonData(productPara_json, "productCode");

                    productParameters.seller = StaticFunctionList.getJsonData(productPara_json, "sellerName");

                    productParameters.product_name = StaticFunctionList.getJsonData(productPara_json, "productName");
                   
                    productParameters.storeAddress = StaticFunctionList.getJsonData(productPara_json, "sellerAddress");

                    // storeLogo is tried first, and sellerLogo is read only when that lookup gives
                    // null.
                    productParameters.brand_icon_url = StaticFunctionList.getJsonData(productPara_json,
                                                                   "storeLogo");
                    //新的店铺信息网页地址key
                    if(productParameters.brand_icon_url==null)
                        productParameters.brand_icon_url = StaticFunctionList.getJsonData(productPara_json,
                                                                  "sellerLogo");
                    productParameters.status = StaticFunctionList.getJsonData(productPara_json, "status");

                    productParameters.store_phone = StaticFunctionList.getJsonData(productPara_json, "sellerPhone");
                    productParameters.store_mobile = StaticFunctionList.getJsonData(productPara_json, "sellerMobile");
                    productParameters.product_material = StaticFunctionList.getJsonData(productPara_json,
                                                                     "productMaterial");
                    productParameters.product_type =
                                                StaticFunctionList.getJsonData(productPara_json,
                                                            "marque");
                    productParameters.productbannerImage = StaticFunctionList.getJsonData(productPara_json,
                                                            "bannerImage");
                    if(productParameters.productbannerImage == null)//新旧banner地址key
                        productParameters.productbannerImage = StaticFunctionList.getJsonData(productPara_json,
                                                                   "banner_img");
                    // Dimensions and favorite follow the same rule as in the picture path: each is
                    // parsed only when not null, and int.Parse throws on non-integer text;
                    // favorite is stored as likeNum.
                    if(StaticFunctionList.getJsonData(productPara_json, "productLength") != null)
                    {
                        productParameters.product_length = int.Parse(StaticFunctionList.getJsonData(productPara_json, "productLength"));
                    }

                    if(StaticFunctionList.getJsonData(productPara_json, "productWidth") != null)
                    {
                        productParameters.product_width = int.Parse(StaticFunctionList.getJsonData(productPara_json, "productWidth"));
                    }

                    if(StaticFunctionList.getJsonData(productPara_json, "productHeight") != null)
                    {
                        productParameters.product_height = int.Parse(StaticFunctionList.getJsonData(productPara_json, "productHeight"));
                    }

                    if(StaticFunctionList.getJsonData(productPara_json, "favorite") != null)
                    {
                        productParameters.likeNum = int.Parse(StaticFunctionList.getJsonData(productPara_json, "favorite"));

                    }


                    productParameters.icon_url = StaticFunctionList.getJsonData(productPara_json,
                                                             "productIcon");
                    productParameters.product_description = StaticFunctionList.getJsonData(productPara_json,
                                                            "productDescript");

                    // Starting at DateTime.MinValue means that, on the addClickNum path for an id
                    // not yet in click_product_dict, this time never holds the report back,
                    // because the time elapsed since MinValue is far beyond any interval.
                    productParameters.last_visit_time = DateTime.MinValue;
                    
                    if(StaticFunctionList.getBoolJsonData(productPara_json, "isdelete") == true)
                    {
                        productParameters.isOutOfStock = true;
                    }
                    else
                    {
                        productParameters.isOutOfStock = false;
                    }
                    
                    // expand 2 ----  check hasRealView From Server
                    if(StaticFunctionList.getBoolJsonData(productPara_json, "hasRealView") == true)
                    {
                        productParameters.hasRealView = true;
                        if(StaticFunctionList.getBoolJsonData(productPara_json, "hasComplete") == true)
                        {
                            productParameters.isRealViewReady = true;
                            productParameters.unique_model_name = StaticFunctionList.getJsonData(productPara_json, "modelName");
                            
                        }
                        else
                        {
                            productParameters.isRealViewReady = false;
                        }

                    }
                    else
                    {
                        productParameters.hasRealView = false;
                        productParameters.isRealViewReady = false;
                    }

                    // Same page switch and end-of-frame wait as the picture path, followed by the
                    // same Parsing check before Init.
                    UIManager.Instance.SetInterfaceForward(MainUI.instance.Product_Detail_UI, false);
                    yield return new WaitForEndOfFrame();

                    // 产品详情页面赋值
                    if(ProductDetails.productDetailsDict[ProductDetails.ProductDetailsType.productScan] != null)
                    {
                        Debug.Log("EscapeButtonManagement.currentUI: " + EscapeButtonManagement.currentUI.ToString());
                        MainUI.instance.setNoteNews(false, null);
                        if(parseState == ParseStateEnum.Parsing)
                        {
                            parseState = ParseStateEnum.NotStart;
                            ProductDetails.productDetailsDict[ProductDetails.ProductDetailsType.productScan].Init(productParameters);
                        }

                    }
                    else
                    {
                        MainUI.instance.setNoteNews(false, null);
                        parseState = ParseStateEnum.NotStart;
                    }
                }
                else if(jsonInfo_json["code"].ToString().Equals("4"))
                {
                    string NewsStr = "商品已经下架，请联系商家处理！";
                    // yield return StartCoroutine makes this coroutine wait for the message
                    // coroutine to finish before continueScan and onParseError run.
                    yield return StartCoroutine(MainUI.instance.SetObjFalse(MainUI.instance.Wrong_code_news, MainUI.instance.Wrong_code_newsText, NewsStr));
                    continueScan();
                    if(onParseError != null)
                        onParseError();
                }
                else
                {

                    displayParseError();

                    continueScan();
                    if(onParseError != null)
                        onParseError();
                }

            }

        }
        else
        {
            string NewsStr = "请扫描正确的二维码或者检查网络";

            yield return StartCoroutine(MainUI.instance.SetObjFalse(MainUI.instance.Wrong_code_news, MainUI.instance.Wrong_code_newsText, NewsStr));

            continueScan();
            Debug.Log("Get Product Json file Error:请检查网络11111111111111111111111 " + productJson.error);

        }
        // Disposed, and then marked Parsed, on every path that reaches this point without
        // throwing.
        productJson.Dispose();

        parseState = ParseStateEnum.Parsed;
        yield return new WaitForEndOfFrame();
    }


    /// <summary>
    /// Only the scan screen and the main screen get a message, each with its own text; in any other
    /// UI state nothing is shown.
    /// </summary>
    public void displayParseError()
    {
        if(EscapeButtonManagement.currentUI == UIStateEnum.ScanUI)
        {
            string NewsStr = "请扫描正确的商品二维码";
            StartCoroutine(MainUI.instance.SetObjFalse(MainUI.instance.Wrong_code_news, MainUI.instance.Wrong_code_newsText, NewsStr));
        }
        else if(EscapeButtonManagement.currentUI == UIStateEnum.MainUI)
        {
            string NewsStr = "请输入正确的商品识别码";
            StartCoroutine(MainUI.instance.SetObjFalse(MainUI.instance.Wrong_code_news, MainUI.instance.Wrong_code_newsText, NewsStr));

        }
    }


    public void continueScan()
    {
    }

    /// <summary>
    /// The coroutines are started by method name, so renaming setFavoriteState or
    /// removeFavoriteState breaks these calls only at run time. The string form also allows
    /// StopCoroutine with the same name.
    /// </summary>
    public void addFavoriteState(bool _addfav, ProductPara _para)
    {
        if(_addfav)
        {
            StartCoroutine("setFavoriteState", _para);
        }
        else
        {
            StartCoroutine("removeFavoriteState", _para);
        }
    }

    /// <summary>
    /// Only adding is handled; passing false starts nothing.
    /// </summary>
    public void addPictureFavoriteState(bool _addfav, PicturePara _para)
    {
        if(_addfav)
        {
            StartCoroutine("setPictureFavoriteState", _para);
        }
    }

    /// <summary>
    /// Once the server confirms, the returned count goes into likeNum and the record is saved
    /// through DBManager.
    /// </summary>
    IEnumerator setFavoriteState(ProductPara _para)
    {
        yield return StartCoroutine(changeFavoriteState(_para.product_id, 1, num => { _para.likeNum = num; ElraNix.Data.DBManager.updateProductPara(_para); }));
    }

    /// <summary>
    /// Removal only updates likeNum in memory; no DBManager call is made here.
    /// </summary>
    IEnumerator removeFavoriteState(ProductPara _para)
    {
        yield return StartCoroutine(changeFavoriteState(_para.product_id, 0, num => _para.likeNum = num));
    }

    /// <summary>
    /// Sends the picture id, stores the returned count in favorite, then saves it with
    /// updatePictureInfo.
    /// </summary>
    IEnumerator setPictureFavoriteState(PicturePara _para)
    {
        yield return StartCoroutine(changeFavoriteState(_para.pictureId, 1, num => { _para.favorite = num; ElraNix.Data.DBManager.instance.updatePictureInfo(_para); }));
    }

    /// <summary>
    /// 告诉服务器本设备收藏(1)或取消收藏(0)，服务器回复该商品的收藏数
    /// </summary>
    IEnumerator changeFavoriteState(string _code, int _favorite, Action<int> _on_favorite_num)
    {
        // The query carries the code, favorite as 1 or 0, and userCode. The callback runs only
        // when the download succeeds and the reply's code is "0"; otherwise the local count stays
        // as it was. A missing favorite in data gives null, and int.Parse(null) throws
        // ArgumentNullException.
        WWW www = new WWW(StaticFunctionList.getFavoriteChangeBaseUrl() + "code=" + _code + "&favorite=" + _favorite + "&userCode=" + StaticFunctionList.getDeviceUniqueId());
        yield return www;
        if(www.error == null)
        {
            JsonData json = JsonMapper.ToObject(www.text);
            if(getJsonData(json, "code") == "0")
            {
                _on_favorite_num(int.Parse(getJsonData(json["data"], "favorite")));
            }
        }
        www.Dispose();
    }

    /// <summary>
    /// Sends a click report at most once per getIntervalByMin minutes for each product id. An id
    /// already in the dictionary is held back by the time of its last report; an id not yet in it
    /// is held back by last_visit_time. With a 30-minute interval, a report at 10:00 blocks a click
    /// at 10:20, and a click at 10:31 is sent because 31 minutes exceeds 30.
    /// </summary>
    public void addClickNum(ProductPara _para)
    {

        if(click_product_dict == null)
        {
            click_product_dict = new Dictionary<string, DateTime>();
        }


        // When the stored entry is older than the interval, control falls through to the send
        // without checking last_visit_time.
        if(click_product_dict.ContainsKey(_para.product_id))
        {
            if((DateTime.Now - click_product_dict[_para.product_id]).TotalMinutes <= StaticFunctionList.getIntervalByMin())
            {
                return;
            }
        }
        else if((DateTime.Now - _para.last_visit_time).TotalMinutes <= StaticFunctionList.getIntervalByMin())
        {
            return;
        }

        StartCoroutine(addClickNumService(_para));

    }

    /// <summary>
    /// This picture overload only yields one frame; addClickNum passes a ProductPara, so overload
    /// resolution picks the version below.
    /// </summary>
    IEnumerator addClickNumService(PicturePara _para)
    {
        yield return null;
    }

    IEnumerator addClickNumService(ProductPara _para)
    {
        // The time is recorded before the request, so a failed request still starts a new interval
        // for this id. The reply body is not read.
        click_product_dict[_para.product_id] = DateTime.Now;
        WWW www = new WWW(StaticFunctionList.getClickUrl() + "code=" + _para.product_id);
        yield return www;
        www.Dispose();
    }


    /// <summary>
    /// Removes entries whose last report is at least one interval old. The keys are copied into a
    /// list first, because removing from a Dictionary while enumerating it throws
    /// InvalidOperationException.
    /// </summary>
    IEnumerator cleanClickProductDict()
    {
        if(click_product_dict != null)
        {
            List<String> keys = new List<string>(click_product_dict.Keys);
            int _count = keys.Count;
            for(int i = 0; i < _count; i++)
            {
                if(click_product_dict.ContainsKey(keys[i]))
                {
                    if(((DateTime.Now - click_product_dict[keys[i]]).TotalMinutes) >= StaticFunctionList.getIntervalByMin())
                    {
                        click_product_dict.Remove(keys[i]);
                    }
                }
            }
        }
        yield return null;
    }

    /// <summary>
    /// getBoolJsonData(jsondata,key) :  boo类型数据，如果数据为空，那么默认为false
    /// </summary>
    public static bool getBoolJsonData(JsonData _json, string _key)
    {
        string _str = null;
        if(_json.Keys.Contains(_key))
        {
            _str = _json[_key].ToString().Trim();
        }
        else
        {
            return false;
        }


        // The trimmed text must be exactly "true" or "True"; "TRUE", "1" or "yes" give false.
        if(_str == "true" || _str == "True")
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// getJsonData(jsondata,key) :  jsondata数据不为空，那么返回string类型数据
    /// </summary>
    public static string getJsonData(JsonData _json, string _key)
    {

        // The value comes back as trimmed ToString text, so a numeric 3 gives "3"; a missing key
        // gives null rather than an exception.
        if(_json.Keys.Contains(_key))
        {
            return _json[_key].ToString().Trim();
        }
        return null;
    }

    /// <summary>
    /// Returns null when the text lacks pid_key. Otherwise the trimmed text is split on '#' and the
    /// last piece is returned, so "x#y#AB12" gives "AB12". Split always yields at least one
    /// element, so text with no '#' comes back whole, and text ending in '#' gives an empty string.
    /// </summary>
    public static string getProductIdfromUrl(String _qr_url)
    {
        if(!_qr_url.Contains(StaticFunctionList.pid_key))
        {
            return null;
        }

        _qr_url = _qr_url.Trim();
        String[] _splitArray = _qr_url.Split('#');
        

        if(_splitArray.Length > 0)
        {
            return _splitArray[_splitArray.Length - 1];
        }

        return null;
    }

    public static ProductInfo getProductInfoFromJson(String _json)
    {
        return new ProductInfo();
    }



}
