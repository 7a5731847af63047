/*
 * Turns JSON replies from a web service into parameter objects for sellers, pictures, products and
 * furniture suits. The reply is either fetched with Unity's WWW inside a coroutine or handed in as
 * text. Each coroutine first checks the reply's "code" field, and the text-based ones also check
 * for a positive "message" count, before walking the "data" array. Each record is wrapped in a
 * list entry and appended to the caller's list, and only after the list is filled is the
 * EnhancedScroller told to reload or append, so a scroller drawing from that list sees the new
 * entries. Single keys are read through getJsonData and getBoolJsonData, which turn missing keys
 * into null or false; many reads go through StaticFunctionList's helpers of the same names
 * instead.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine.EventSystems;
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using EnhancedUI;
using EnhancedUI.EnhancedScroller;
using EnhancedScrollerDemos.MultipleCellTypesDemo;


/// <summary>
/// Holds the parsing coroutines. The public static ones can be started from any MonoBehaviour's
/// StartCoroutine, while GetSellerPara, GetPicturePara and GetFurnitureSuiturl are private instance
/// methods and can only be started from inside this class.
/// </summary>
public class JsonParse : MonoBehaviour
{
    /// <summary>
    /// Downloads the address and, when the request succeeds and "code" is "0", reads the seller
    /// fields from the "data" object into a StorePara local to this coroutine.
    /// </summary>
    IEnumerator GetSellerPara(string _url)
    {
        WWW ww = new WWW(_url);
        // Yielding the WWW pauses the coroutine until the download finishes; Unity resumes it on a
        // later frame with ww.error and ww.text filled in.
        yield return ww;
        if (ww.error == null)
        {
            // The body is trimmed before parsing so that leading or trailing whitespace around the
            // JSON does not reach the parser.
            JsonData j = JsonMapper.ToObject(ww.text.Trim());
            // "code" is compared as text, so a numeric 0 and a string "0" both pass: LitJson
            // prints the number 0 as "0".
            if (j["code"].ToString().Equals("0"))
            {
                JsonData _json = j["data"];

                StorePara p_data = new StorePara();

                _json.Keys.Contains("sellerId");
                // These reads use this class's getJsonData, so a missing key or a blank value such
                // as "  " leaves the field null rather than an empty string.
                p_data.sellerId = getJsonData(_json, "sellerId");
                p_data.seller_icon_url = getJsonData(_json, "sellerIcon");
                p_data.sellerName = getJsonData(_json, "sellerName");
                p_data.store_phone = getJsonData(_json, "sellerPhone");
                p_data.store_mobile = getJsonData(_json, "sellerMobile");
                p_data.seller_describe = getJsonData(_json, "Describe");
            }
        };
        // Releases the request, whether or not it failed, once the reply has been read.
        ww.Dispose();
    }


    /// <summary>
    /// Downloads a list of pictures and turns each element of "data" into a PicturePara wrapped in
    /// a PictureData. The entries are appended to _picture_List, which is not cleared first, and
    /// the scroller is reloaded afterwards.
    /// </summary>
    IEnumerator GetPicturePara(List<Data> _picture_List, string _url, EnhancedScroller _scroller)
    {


        WWW ww = new WWW(_url);
        yield return ww;
        if (ww.error == null)
        {
            JsonData jsonObject = JsonMapper.ToObject(ww.text.Trim());
            if (jsonObject["code"].ToString().Equals("0"))
            {
                JsonData pictures = jsonObject["data"];
                // For a JSON array, Count is its number of elements; an empty array adds nothing,
                // but the scroller is still reloaded below.
                for (int j = 0; j < pictures.Count; j++)
                {
                    PicturePara pictureData = new PicturePara();

                    pictureData.pictureId = getJsonData(pictures[j], "pictureCode");
                    pictureData.seller = getJsonData(pictures[j], "sellerName");
                    pictureData.store_phone = getJsonData(pictures[j], "sellerPhone");
                    pictureData.store_mobile = getJsonData(pictures[j], "sellerMobile");
                    pictureData.storeAddress = getJsonData(pictures[j], "sellerAddress");


                    pictureData.pictureName = getJsonData(pictures[j], "pictureName");
                    pictureData.description = getJsonData(pictures[j], "description");

                    pictureData.pictureUrl = getJsonData(pictures[j], "pictureUrl");
                    pictureData.pictureIcon = getJsonData(pictures[j], "pictureIcon");
                    pictureData.style = getJsonData(pictures[j], "style");

                    pictureData.picture_material = getJsonData(pictures[j], "productMaterial");

                    pictureData.picture_type = (getJsonData(pictures[j], "shape"));
                    // Width, height and favorite are parsed only when the helper returns a value,
                    // so an absent key leaves the field at its default. int.Parse uses the current
                    // culture and accepts only whole numbers: "40" gives 40, while "40.5" throws
                    // FormatException and stops the coroutine.
                    if (StaticFunctionList.getJsonData(pictures[j], "pictureWidth") != null)
                    {

                        pictureData.pictureWidth = int.Parse(StaticFunctionList.getJsonData(pictures[j], "pictureWidth"));
                    }
                    if (StaticFunctionList.getJsonData(pictures[j], "pictureHeight") != null)
                    {
                        pictureData.pictureHeight = int.Parse(StaticFunctionList.getJsonData(pictures[j], "pictureHeight"));
                    }
                    if (StaticFunctionList.getJsonData(pictures[j], "favorite") != null)
                    {
                        pictureData.favorite = int.Parse(StaticFunctionList.getJsonData(pictures[j], "favorite"));
                    }

                    // getBoolJsonData accepts only the text "true" or "True", so a JSON true
                    // (printed "True") sets the flag, but 1 or "yes" leave it false.
                    if (getBoolJsonData(pictures[j], "hasPictureFrame"))
                    {
                        pictureData.hasPictureFrame = true;
                    }
                    else
                    {
                        pictureData.hasPictureFrame = false;
                    }

                    pictureData.status = getJsonData(pictures[j], "status");

                    // The server's "isdelete" flag is stored as isOutOfStock, with the same
                    // true/True rule.
                    if (StaticFunctionList.getBoolJsonData(pictures[j], "isdelete"))
                    {
                        pictureData.isOutOfStock = true;
                    }
                    else
                    {
                        pictureData.isOutOfStock = false;
                    }

                    // The frame is read whenever "frameList" is present, independently of the
                    // hasPictureFrame flag set just above.
                    readPictureFrame(pictureData, pictures[j]);

                    _picture_List.Add(new PictureData(pictureData));
                }
            };
            ww.Dispose();
        }

        // Runs even when the request failed or "code" was not "0", so the scroller then redraws
        // with the list unchanged.
        _scroller.ReloadData();
        // Waits one more frame end before the coroutine finishes, so a caller yielding on this
        // coroutine resumes after the reload has been drawn.
        yield return new WaitForEndOfFrame();
    }


    /// <summary>
    /// Reads the frame of a picture item into its parameters.
    /// </summary>
    static void readPictureFrame(PicturePara pictureData, JsonData item)
    {
        // When a "frameList" is present, both "frameWidth" and "frameHeight" must be
        // present too. float.Parse throws on null and reads the point as the decimal
        // point whatever the device's culture.
        if (StaticFunctionList.getJsonData(item, "frameList") != null)
        {
            // getJsonData looks keys up in this value, so "frameList" is read as a single JSON
            // object holding the frame fields, not as an array.
            JsonData pictureFrame = item["frameList"];
            pictureData.pictureFrameCode = getJsonData(pictureFrame, "pictureFrameCode");
            pictureData.pictureFrameUrl = getJsonData(pictureFrame, "pictureFrameUrl");
            pictureData.frameWidth = float.Parse(StaticFunctionList.getJsonData(pictureFrame, "frameWidth"), CultureInfo.InvariantCulture);
            pictureData.frameHeight = float.Parse(StaticFunctionList.getJsonData(pictureFrame, "frameHeight"), CultureInfo.InvariantCulture);

        }
    }

    /// <summary>
    /// Downloads products and accepts only "code" "0", with no "message" check. Each element of
    /// "data" becomes a ProductPara wrapped in a ProductData appended to _product_List, and the
    /// scroller is reloaded whether or not anything was added.
    /// </summary>
    public static IEnumerator GetProductParaFromUrl(List<Data> _product_List, string _url, EnhancedScroller _scroller)
    {
        WWW ww = new WWW(_url);
        yield return ww;
        if (ww.error == null)
        {
            JsonData j = JsonMapper.ToObject(ww.text.Trim());
            if (j["code"].ToString().Equals("0"))
            {
                // Writes the raw code, message and data to the Unity console on every successful
                // reply.
                Debug.Log(j["code"]);
                Debug.Log(j["message"]);
                Debug.Log(j["data"]);
                JsonData single_Product = j["data"];
                for (int i = 0; i < single_Product.Count; i++)
                {
                    ProductPara single_productPara = new ProductPara();

                    single_Product[i].Keys.Contains("productId");
                    single_productPara.product_name = StaticFunctionList.getJsonData(single_Product[i], "productName");
                    single_productPara.product_id = StaticFunctionList.getJsonData(single_Product[i], "productCode");
                    single_productPara.icon_name = StaticFunctionList.getJsonData(single_Product[i], "productImageName");
                    single_productPara.seller = StaticFunctionList.getJsonData(single_Product[i], "sellerName");
                    single_productPara.store_phone = StaticFunctionList.getJsonData(single_Product[i], "sellerPhone");
                    single_productPara.store_mobile = StaticFunctionList.getJsonData(single_Product[i], "sellerMobile");
                    single_productPara.storeAddress = StaticFunctionList.getJsonData(single_Product[i], "sellerAddress");
                    // The store logo is preferred; "sellerLogo" is read only when "storeLogo"
                    // yields null, for example when it is missing or blank.
                    single_productPara.brand_icon_url = StaticFunctionList.getJsonData(single_Product[i], "storeLogo");
                    if (single_productPara.brand_icon_url == null)
                    {
                        single_productPara.brand_icon_url = StaticFunctionList.getJsonData(single_Product[i], "sellerLogo");
                    }
                    single_productPara.status = StaticFunctionList.getJsonData(single_Product[i], "status");
                    single_productPara.product_material = StaticFunctionList.getJsonData(single_Product[i], "productMaterial");
                    single_productPara.product_type = StaticFunctionList.getJsonData(single_Product[i], "marque");
                    // Unlike the other readers, the three dimensions are read straight through the
                    // indexer with no presence check, so each must be in every record. The value
                    // is printed and then parsed: 120 gives "120" and then 120, while 120.5 gives
                    // "120.5" and int.Parse throws.
                    single_productPara.product_length = int.Parse(single_Product[i]["productLength"].ToString());
                    single_productPara.product_width = int.Parse(single_Product[i]["productWidth"].ToString());
                    single_productPara.product_height = int.Parse(single_Product[i]["productHeight"].ToString());
                    single_productPara.icon_url = StaticFunctionList.getJsonData(single_Product[i], "productImage");
                    single_productPara.product_description = StaticFunctionList.getJsonData(single_Product[i], "productDescript");

                    single_productPara.likeNum = int.Parse(StaticFunctionList.getJsonData(single_Product[i], "favorite"));


                    if (StaticFunctionList.getBoolJsonData(single_Product[i], "isdelete"))
                    {
                        single_productPara.isOutOfStock = true;
                    }
                    else
                    {
                        single_productPara.isOutOfStock = false;
                    }


                    // A real view is ready only when both "hasRealView" and "hasComplete" are
                    // true, and only then is "modelName" read. When hasRealView is false, both
                    // flags are set false and unique_model_name is left unset.
                    if (StaticFunctionList.getBoolJsonData(single_Product[i], "hasRealView"))
                    {
                        single_productPara.hasRealView = true;
                        if (StaticFunctionList.getBoolJsonData(single_Product[i], "hasComplete"))
                        {
                            single_productPara.isRealViewReady = true;
                            single_productPara.unique_model_name = StaticFunctionList.getJsonData(single_Product[i], "modelName");
                        }
                        else
                        {
                            single_productPara.isRealViewReady = false;
                        }
                    }
                    else
                    {
                        single_productPara.hasRealView = false;
                        single_productPara.isRealViewReady = false;
                    }


                    // Each record is appended as soon as it is built, so if a later record throws
                    // while parsing, the earlier ones stay in the list.
                    _product_List.Add(new ProductData(single_productPara));
                }
            };

            // Disposes the finished request before the scroller is refreshed.
            ww.Dispose();
        }
        // The reload happens after the whole "data" array has been added, so the scroller sees
        // every new entry at once.
        _scroller.ReloadData();
        yield return new WaitForEndOfFrame();
    }



    /// <summary>
    /// Parses JSON text the caller already holds; no request is made here. Records are dispatched
    /// on their "type" text: "0" builds a product, "1" a picture and "2" a furniture suit. Any
    /// other type is skipped, and a null json_text only refreshes the scroller.
    /// </summary>
    public static IEnumerator GetFurnitureSuitDataFromUrl(List<Data> _product_List, string json_text, EnhancedScroller _scroller = null, bool isAddData = false)
    {
        if (json_text != null)
        {
            JsonData fileData = JsonMapper.ToObject(json_text.Trim());
            // "message" is parsed as an integer and must be positive: "3" lets parsing go on, "0"
            // skips straight to the scroller refresh, and text such as "ok" makes int.Parse throw.
            if (int.Parse(StaticFunctionList.getJsonData(fileData, "message")) > 0)
            {
                // Both "0" and "1" count as accepted codes here, unlike the download readers above
                // that accept only "0".
                if ((fileData["code"]).ToString().Equals("0") || (fileData["code"]).ToString().Equals("1"))
                {
                    JsonData data = fileData["data"];
                    for (int i = 0; i < data.Count; i++)
                    {
                        // The type is compared as text, so a numeric 0 in the JSON, printed "0",
                        // selects this branch just like the string "0".
                        if (StaticFunctionList.getJsonData(data[i], "type").Equals("0"))
                        {
                            ProductPara single_productPara = new ProductPara();
                            single_productPara.product_id = StaticFunctionList.getJsonData(data[i], "productCode");
                            single_productPara.product_name = StaticFunctionList.getJsonData(data[i], "productName");
                            single_productPara.seller = StaticFunctionList.getJsonData(data[i], "sellerName");
                            single_productPara.store_phone = StaticFunctionList.getJsonData(data[i], "sellerPhone");
                            single_productPara.store_mobile = StaticFunctionList.getJsonData(data[i], "sellerMobile");
                            single_productPara.storeAddress = StaticFunctionList.getJsonData(data[i], "sellerAddress");
                            single_productPara.brand_icon_url = StaticFunctionList.getJsonData(data[i], "storeLogo");
                            if (single_productPara.brand_icon_url == null)
                            {
                                single_productPara.brand_icon_url = StaticFunctionList.getJsonData(data[i], "sellerLogo");
                            }
                            single_productPara.status = StaticFunctionList.getJsonData(data[i], "status");
                            single_productPara.product_material = StaticFunctionList.getJsonData(data[i], "productMaterial");
                            single_productPara.product_type = StaticFunctionList.getJsonData(data[i], "marque");
                            // Product icons come from "productIcon" here, while
                            // GetProductParaFromUrl reads "productImage" for the same field.
                            single_productPara.icon_url = StaticFunctionList.getJsonData(data[i], "productIcon");
                            // For products, "bannerImage" is tried before "banner_img"; the
                            // picture branch below tries them in the opposite order.
                            single_productPara.productbannerImage = StaticFunctionList.getJsonData(data[i], "bannerImage");
                            if (single_productPara.productbannerImage == null)
                            {
                                single_productPara.productbannerImage = StaticFunctionList.getJsonData(data[i], "banner_img");
                            }
                            single_productPara.product_description = StaticFunctionList.getJsonData(data[i], "productDescript");
                            if (StaticFunctionList.getBoolJsonData(data[i], "isdelete"))
                            {
                                single_productPara.isOutOfStock = true;
                            }
                            else
                            {
                                single_productPara.isOutOfStock = false;
                            }
                            // Each dimension and the favorite count are parsed only when present,
                            // so a record without them keeps the field defaults instead of
                            // throwing.
                            if (StaticFunctionList.getJsonData(data[i], "productLength") != null)
                            {

                                single_productPara.product_length = int.Parse(StaticFunctionList.getJsonData(data[i], "productLength"));
                            }
                            if (StaticFunctionList.getJsonData(data[i], "productWidth") != null)
                            {
                                single_productPara.product_width = int.Parse(StaticFunctionList.getJsonData(data[i], "productWidth"));
                            }
                            if (StaticFunctionList.getJsonData(data[i], "productHeight") != null)
                            {
                                single_productPara.product_height = int.Parse(StaticFunctionList.getJsonData(data[i], "productHeight"));
                            }
                            if (StaticFunctionList.getJsonData(data[i], "favorite") != null)
                            {

                                single_productPara.likeNum = int.Parse(StaticFunctionList.getJsonData(data[i], "favorite"));
                            }


                            if (StaticFunctionList.getBoolJsonData(data[i], "hasRealView"))
                            {
                                single_productPara.hasRealView = true;
                                if (StaticFunctionList.getBoolJsonData(data[i], "hasComplete"))
                                {
                                    single_productPara.isRealViewReady = true;
                                    single_productPara.unique_model_name = StaticFunctionList.getJsonData(data[i], "modelName");
                                }
                                else
                                {
                                    single_productPara.isRealViewReady = false;
                                }
                            }
                            else
                            {
                                single_productPara.hasRealView = false;
                                single_productPara.isRealViewReady = false;
                            }

                            _product_List.Add(new ProductData(single_productPara));
                            // Only product records are handed to DBManager.updateProductPara;
                            // pictures and suits are only added to the list. The list entry is
                            // added before this call runs.
                            ElraNix.Data.DBManager.updateProductPara(single_productPara);

                        }//type = 0
                        else if (StaticFunctionList.getJsonData(data[i], "type").Equals("1"))
                        {
                            PicturePara pictureData = new PicturePara();

                            pictureData.pictureId = getJsonData(data[i], "pictureCode");
                            pictureData.seller = getJsonData(data[i], "sellerName");
                            pictureData.store_phone = getJsonData(data[i], "sellerPhone");
                            pictureData.store_mobile = getJsonData(data[i], "sellerMobile");
                            pictureData.storeAddress = getJsonData(data[i], "sellerAddress");


                            pictureData.pictureName = getJsonData(data[i], "pictureName");
                            pictureData.description = getJsonData(data[i], "description");

                            pictureData.pictureUrl = StaticFunctionList.getJsonData(data[i], "pictureUrl");
                            pictureData.pictureIcon = StaticFunctionList.getJsonData(data[i], "pictureIcon");
                            // Pictures take "banner_img" first and fall back to "bannerImage" when
                            // it yields null.
                            pictureData.picturebannerImage = StaticFunctionList.getJsonData(data[i], "banner_img");
                            if (pictureData.picturebannerImage == null)
                            {
                                pictureData.picturebannerImage = StaticFunctionList.getJsonData(data[i], "bannerImage");
                            }
                            pictureData.style = getJsonData(data[i], "style");

                            pictureData.picture_material = getJsonData(data[i], "productMaterial");

                            pictureData.picture_type = (getJsonData(data[i], "shape"));
                            // Picture sizes are parsed as whole numbers with int.Parse here,
                            // whereas GetProductParaFromJsonStr parses the same keys with
                            // float.Parse.
                            if (StaticFunctionList.getJsonData(data[i], "pictureWidth") != null)
                            {

                                pictureData.pictureWidth = int.Parse(StaticFunctionList.getJsonData(data[i], "pictureWidth"));
                            }
                            if (StaticFunctionList.getJsonData(data[i], "pictureHeight") != null)
                            {
                                pictureData.pictureHeight = int.Parse(StaticFunctionList.getJsonData(data[i], "pictureHeight"));
                            }
                            if (StaticFunctionList.getJsonData(data[i], "favorite") != null)
                            {
                                pictureData.favorite = int.Parse(StaticFunctionList.getJsonData(data[i], "favorite"));
                            }

                            if (getBoolJsonData(data[i], "hasPictureFrame"))
                            {
                                pictureData.hasPictureFrame = true;
                            }
                            else
                            {
                                pictureData.hasPictureFrame = false;
                            }
                            // The frame is read before the out-of-stock and status fields; the
                            // order does not matter because each step writes different fields of
                            // pictureData.
                            readPictureFrame(pictureData, data[i]);

                            if (StaticFunctionList.getBoolJsonData(data[i], "isdelete"))
                            {//isOut checked
                                pictureData.isOutOfStock = true;
                            }
                            else
                            {
                                pictureData.isOutOfStock = false;
                            }
                            pictureData.status=getJsonData(data[i], "status");

                            _product_List.Add(new PictureData(pictureData));
                        }//type = 1
                        else if (StaticFunctionList.getJsonData(data[i], "type").Equals("2"))
                        {
                            // Suit records use their own keys ("furnitureGroupCode", "seller",
                            // "storeAddress" and so on) rather than the product and seller keys
                            // used above, and no sizes or flags are read.
                            FurnitureSuitPara furnitureSuit_Data = new FurnitureSuitPara();
                            furnitureSuit_Data.productCode = StaticFunctionList.getJsonData(data[i], "furnitureGroupCode");
                            furnitureSuit_Data.productName = StaticFunctionList.getJsonData(data[i], "furnitureGroupName");
                            furnitureSuit_Data.productIcon_url = StaticFunctionList.getJsonData(data[i], "furnitureGroupImage");
                            furnitureSuit_Data.productDescribe = StaticFunctionList.getJsonData(data[i], "furnitureGroupDes");
                            furnitureSuit_Data.productSeller = StaticFunctionList.getJsonData(data[i], "seller");
                            furnitureSuit_Data.productAddress = StaticFunctionList.getJsonData(data[i], "storeAddress");
                            furnitureSuit_Data.productMobile = StaticFunctionList.getJsonData(data[i], "storeMobile");
                            furnitureSuit_Data.productPhone = StaticFunctionList.getJsonData(data[i], "storePhone");
                            _product_List.Add(new FurnitureSuitData(furnitureSuit_Data));
                        }
                    }
                }

            }

        }
        // isAddData is checked before the scroller's null check, so a caller passing isAddData
        // true must also pass a scroller; otherwise AddData is called on null.
        if(isAddData)
        {
            _scroller.AddData();
        }
        else if (_scroller != null)
        {
            _scroller.ReloadData();
        }
        // Ends one frame end later, so a caller yielding on this coroutine resumes after the
        // scroller has redrawn.
        yield return new WaitForEndOfFrame();
    }





    /// <summary>
    /// Parses JSON text already held by the caller into products (type "0") and pictures (type "1")
    /// and skips every other type, including suits. Nothing is written to DBManager. Both refresh
    /// paths call the scroller, so a scroller is required here.
    /// </summary>
    public static IEnumerator GetProductParaFromJsonStr(List<Data> _product_List, string _str_json, EnhancedScroller _scroller, bool isAddData = false)
    {
        if (_str_json != null)
        {
            JsonData j = JsonMapper.ToObject(_str_json.Trim());
            // The positive "message" count gates everything: with "0", the list is left as it was
            // and the scroller is still refreshed.
            if (int.Parse(StaticFunctionList.getJsonData(j, "message")) > 0)
            {
                if ((j["code"]).ToString().Equals("0") || (j["code"]).ToString().Equals("1"))
                {
                    JsonData data = j["data"];
                    for (int i = 0; i < data.Count; i++)
                    {
                        if (StaticFunctionList.getJsonData(data[i], "type").Equals("0"))
                        {
                            ProductPara single_productPara = new ProductPara();
                            single_productPara.product_name = StaticFunctionList.getJsonData(data[i], "productName");
                            // Products from this reader carry no "productImageName" and no
                            // "bannerImage"; only the icon URL from "productIcon" is kept.
                            single_productPara.product_id = StaticFunctionList.getJsonData(data[i], "productCode");                   
                            single_productPara.seller = StaticFunctionList.getJsonData(data[i], "sellerName");
                            single_productPara.store_phone = StaticFunctionList.getJsonData(data[i], "sellerPhone");
                            single_productPara.store_mobile = StaticFunctionList.getJsonData(data[i], "sellerMobile");
                            single_productPara.storeAddress = StaticFunctionList.getJsonData(data[i], "sellerAddress");
                            single_productPara.brand_icon_url = StaticFunctionList.getJsonData(data[i], "storeLogo");
                            if (single_productPara.brand_icon_url == null)
                            {
                                single_productPara.brand_icon_url = StaticFunctionList.getJsonData(data[i], "sellerLogo");
                            }
                            single_productPara.status = StaticFunctionList.getJsonData(data[i], "status");
                            single_productPara.product_material = StaticFunctionList.getJsonData(data[i], "productMaterial");
                            single_productPara.product_type = StaticFunctionList.getJsonData(data[i], "marque");
                            single_productPara.icon_url = StaticFunctionList.getJsonData(data[i], "productIcon");
                            single_productPara.product_description = StaticFunctionList.getJsonData(data[i], "productDescript");
                            if (StaticFunctionList.getBoolJsonData(data[i], "isdelete"))
                            {
                                single_productPara.isOutOfStock = true;
                            }
                            else
                            {
                                single_productPara.isOutOfStock = false;
                            }
                            if (StaticFunctionList.getJsonData(data[i], "productLength") != null)
                            {

                                single_productPara.product_length = int.Parse(StaticFunctionList.getJsonData(data[i], "productLength"));
                            }
                            if (StaticFunctionList.getJsonData(data[i], "productWidth") != null)
                            {
                                single_productPara.product_width = int.Parse(StaticFunctionList.getJsonData(data[i], "productWidth"));
                            }
                            if (StaticFunctionList.getJsonData(data[i], "productHeight") != null)
                            {
                                single_productPara.product_height = int.Parse(StaticFunctionList.getJsonData(data[i], "productHeight"));
                            }
                            if (StaticFunctionList.getJsonData(data[i], "favorite") != null )
                            {

                                single_productPara.likeNum = int.Parse(StaticFunctionList.getJsonData(data[i], "favorite"));
                            }

                            if (StaticFunctionList.getBoolJsonData(data[i], "hasRealView"))
                            {
                                single_productPara.hasRealView = true;
                                if (StaticFunctionList.getBoolJsonData(data[i], "hasComplete"))
                                {
                                    single_productPara.isRealViewReady = true;
                                    single_productPara.unique_model_name = StaticFunctionList.getJsonData(data[i], "modelName");
                                }
                                else
                                {
                                    single_productPara.isRealViewReady = false;
                                }
                            }
                            else
                            {
                                single_productPara.hasRealView = false;
                                single_productPara.isRealViewReady = false;
                            }

                            _product_List.Add(new ProductData(single_productPara));

                        }//type = 0
                        else if (StaticFunctionList.getJsonData(data[i], "type").Equals("1"))
                        {
                            PicturePara pictureData = new PicturePara();

                            pictureData.pictureId = getJsonData(data[i], "pictureCode");
                            pictureData.seller = getJsonData(data[i], "sellerName");
                            pictureData.store_phone = getJsonData(data[i], "sellerPhone");
                            pictureData.store_mobile = getJsonData(data[i], "sellerMobile");
                            pictureData.storeAddress = getJsonData(data[i], "sellerAddress");


                            pictureData.pictureName = getJsonData(data[i], "pictureName");
                            pictureData.description = getJsonData(data[i], "description");

                            pictureData.pictureUrl = StaticFunctionList.getJsonData(data[i], "pictureUrl");
                            pictureData.pictureIcon = StaticFunctionList.getJsonData(data[i], "pictureIcon");
                            // Logs each picture's name and URL to the Unity console as it is
                            // parsed.
                            Debug.Log("Picture: " + pictureData.pictureName+ "picture url :"+ pictureData.pictureUrl);
                            pictureData.picturebannerImage = StaticFunctionList.getJsonData(data[i], "banner_img");
                            if (pictureData.picturebannerImage == null)
                            {
                                pictureData.picturebannerImage = StaticFunctionList.getJsonData(data[i], "bannerImage");
                            }
                            pictureData.style = getJsonData(data[i], "style");

                            pictureData.picture_material = getJsonData(data[i], "productMaterial");
                            Debug.Log("picture_material is :" + pictureData.picture_material);
                            pictureData.picture_type = (getJsonData(data[i], "shape"));
                            // Picture sizes are parsed as floats using the device's current
                            // culture, so "40.5" reads as 40.5 only where the point is the decimal
                            // separator. readPictureFrame, by contrast, parses its sizes with the
                            // invariant culture.
                            if (StaticFunctionList.getJsonData(data[i], "pictureWidth") != null)
                            {

                                pictureData.pictureWidth = float.Parse(StaticFunctionList.getJsonData(data[i], "pictureWidth"));
                            }
                            if (StaticFunctionList.getJsonData(data[i], "pictureHeight") != null)
                            {
                                pictureData.pictureHeight = float.Parse(StaticFunctionList.getJsonData(data[i], "pictureHeight"));
                            }
                            if (StaticFunctionList.getJsonData(data[i], "favorite") != null)
                            {
                                pictureData.favorite = int.Parse(StaticFunctionList.getJsonData(data[i], "favorite"));
                            }

                            if (getBoolJsonData(data[i], "hasPictureFrame"))
                            {
                                pictureData.hasPictureFrame = true;
                            }
                            else
                            {
                                pictureData.hasPictureFrame = false;
                            }
                            // Reads the frame from "frameList" when present, filling the frame
                            // code, URL and size fields.
                            readPictureFrame(pictureData, data[i]);

                            if (StaticFunctionList.getBoolJsonData(data[i], "isdelete"))
                            {//isOut checked
                                pictureData.isOutOfStock = true;
                            }
                            else
                            {
                                pictureData.isOutOfStock = false;
                            }
                            // Status is read last and is not used by any of the branching above.
                            pictureData.status = getJsonData(data[i], "status");
                            _product_List.Add(new PictureData(pictureData));
                        }//type = 1
                    }

                }

            }

        }
        // isAddData asks the scroller to append after its current content; otherwise ReloadData
        // redraws everything from the list.
        if (isAddData)
        {
            _scroller.AddData();
        }
        else
        {
            _scroller.ReloadData();
        }
        yield return new WaitForEndOfFrame();
    }

    /// <summary>
    /// Fetches products from the address and collects plain ProductPara values instead of list
    /// entries. No scroller is refreshed.
    /// </summary>
    public static IEnumerator GetProductParaFromUrl(List<ProductPara> _product_List, string _url)
    {
        WWW ww = new WWW(_url);
        yield return ww;
        // Stops at once on a failed request or a body that is exactly "null" after trimming. yield
        // break ends the coroutine without the end-of-frame wait below.
        if (ww.error != null || ww.text.Trim() == "null") yield break;
        JsonData data = JsonMapper.ToObject(ww.text.Trim());
        // A positive "message" count is required here too, and "code" may be "0" or "1".
        if (int.Parse(StaticFunctionList.getJsonData(data, "message")) > 0)
        {
            if ((data["code"]).ToString().Equals("0") || (data["code"]).ToString().Equals("1"))
            {
                // Writes the code, message and data to the console before the records are parsed.
                Debug.Log(data["code"]);
                Debug.Log(data["message"]);
                Debug.Log(data["data"]);
                JsonData single_Product = data["data"];
                for (int i = 0; i < single_Product.Count; i++)
                {
                    ProductPara single_productPara = new ProductPara();
                    single_productPara.product_name = StaticFunctionList.getJsonData(single_Product[i], "productName");
                    single_productPara.product_id = StaticFunctionList.getJsonData(single_Product[i], "productCode");
                    single_productPara.icon_name = StaticFunctionList.getJsonData(single_Product[i], "productImageName");
                    single_productPara.seller = StaticFunctionList.getJsonData(single_Product[i], "sellerName");
                    single_productPara.store_phone = StaticFunctionList.getJsonData(single_Product[i], "sellerPhone");
                    single_productPara.store_mobile = StaticFunctionList.getJsonData(single_Product[i], "sellerMobile");
                    single_productPara.storeAddress = StaticFunctionList.getJsonData(single_Product[i], "sellerAddress");
                    single_productPara.brand_icon_url = StaticFunctionList.getJsonData(single_Product[i], "storeLogo");
                    if (single_productPara.brand_icon_url == null)
                    {
                        single_productPara.brand_icon_url = StaticFunctionList.getJsonData(single_Product[i], "sellerLogo");
                    }
                    single_productPara.status = StaticFunctionList.getJsonData(single_Product[i], "status");
                    single_productPara.product_material = StaticFunctionList.getJsonData(single_Product[i], "productMaterial");
                    single_productPara.product_type = StaticFunctionList.getJsonData(single_Product[i], "marque");
                    if (StaticFunctionList.getBoolJsonData(single_Product[i], "isdelete"))
                    {
                        single_productPara.isOutOfStock = true;
                    }
                    else
                    {
                        single_productPara.isOutOfStock = false;
                    }
                    // Dimensions and favorite are parsed only when present, so records without
                    // them keep the field defaults.
                    if (StaticFunctionList.getJsonData(single_Product[i], "productLength") != null)
                    {

                        single_productPara.product_length = int.Parse(StaticFunctionList.getJsonData(single_Product[i], "productLength"));
                    }
                    if (StaticFunctionList.getJsonData(single_Product[i], "productWidth") != null)
                    {
                        single_productPara.product_width = int.Parse(StaticFunctionList.getJsonData(single_Product[i], "productWidth"));
                    }
                    if (StaticFunctionList.getJsonData(single_Product[i], "productHeight") != null)
                    {
                        single_productPara.product_height = int.Parse(StaticFunctionList.getJsonData(single_Product[i], "productHeight"));
                    }
                    if (StaticFunctionList.getJsonData(single_Product[i], "favorite") != null)
                    {

                        single_productPara.likeNum = int.Parse(StaticFunctionList.getJsonData(single_Product[i], "favorite"));
                    }

                    single_productPara.icon_url = StaticFunctionList.getJsonData(single_Product[i], "productIcon");
                    single_productPara.product_description = StaticFunctionList.getJsonData(single_Product[i], "productDescript");
                    // This reader takes the real-view flag from "hasView", not "hasRealView", and
                    // then applies the same rule: ready and "modelName" read only when
                    // "hasComplete" is also true.
                    if (StaticFunctionList.getBoolJsonData(single_Product[i], "hasView"))
                    {
                        single_productPara.hasRealView = true;
                        if (StaticFunctionList.getBoolJsonData(single_Product[i], "hasComplete"))
                        {
                            single_productPara.isRealViewReady = true;
                            single_productPara.unique_model_name = StaticFunctionList.getJsonData(single_Product[i], "modelName");
                        }
                        else
                        {
                            single_productPara.isRealViewReady = false;
                        }
                    }
                    else
                    {
                        single_productPara.hasRealView = false;
                        single_productPara.isRealViewReady = false;
                    }

                    // The bare ProductPara is added with no wrapper, so the list holds parameters
                    // rather than scroller entries.
                    _product_List.Add(single_productPara);
                }
            };
        }
        // Waits for the end of the frame before finishing.
        yield return new WaitForEndOfFrame();
    }



    /// <summary>
    /// Parses JSON text already held by the caller into seller records; no request is made. Each
    /// element of "data" becomes a StorePara, with a "storeBanner" field that GetSellerPara does
    /// not read, and is wrapped in a StoreData. The scroller is then appended to or reloaded as
    /// isAddData asks.
    /// </summary>
    public static IEnumerator GetStoreParaFromUrl(List<Data> _store_List, string str_json, EnhancedScroller _scroller, bool isAddData = false)
    {
        if (str_json != null)
        {
            JsonData j = JsonMapper.ToObject(str_json.Trim());
            // A "message" of "0" or less skips the seller loop but still refreshes the scroller
            // below.
            if (int.Parse(StaticFunctionList.getJsonData(j, "message")) > 0)
            {
                if ((j["code"]).ToString().Equals("0") || (j["code"]).ToString().Equals("1"))
                {
                    JsonData sellerData = j["data"];
                    for (int i = 0; i < sellerData.Count; i++)
                    {
                        StorePara sellerPara = new StorePara();
                        sellerPara.sellerId = StaticFunctionList.getJsonData(sellerData[i], "sellerId");
                        sellerPara.seller_icon_url = StaticFunctionList.getJsonData(sellerData[i], "sellerIcon");
                        sellerPara.sellerName = StaticFunctionList.getJsonData(sellerData[i], "sellerName");
                        sellerPara.store_phone = StaticFunctionList.getJsonData(sellerData[i], "sellerPhone");
                        sellerPara.store_mobile = StaticFunctionList.getJsonData(sellerData[i], "sellerMobile");
                        sellerPara.seller_describe = StaticFunctionList.getJsonData(sellerData[i], "Describe");
                        sellerPara.storeBanner = StaticFunctionList.getJsonData(sellerData[i], "storeBanner");
                        // Entries are appended after whatever the list already holds; duplicates
                        // from a repeated call are not filtered.
                        _store_List.Add(new StoreData(sellerPara));
                    }
                }
            }
        }
        // Both branches use the scroller, so it must not be null for this reader.
        if (isAddData)
        {
            _scroller.AddData();
        }
        else
        {
            _scroller.ReloadData();
        }
        yield return new WaitForEndOfFrame();
    }

    /// <summary>
    /// Downloads furniture suits and stores the bare FurnitureSuitPara values in _data. The
    /// scroller is reloaded afterwards even on a failed request or a rejected code. It reads
    /// "productCode" and the other product-style keys, not the "furnitureGroup" keys used by
    /// GetFurnitureSuitDataFromUrl.
    /// </summary>
    IEnumerator GetFurnitureSuiturl(List<FurnitureSuitPara> _data, string url, EnhancedScroller _scroller)
    {
        WWW _w = new WWW(url);
        yield return _w;
        if (_w.error == null)
        {
            string furnitureSuitJsonText = _w.text.Trim();
            // Logs the whole trimmed body before parsing it.
            Debug.Log("inside json.error,string : " + furnitureSuitJsonText);
            JsonData j = JsonMapper.ToObject(furnitureSuitJsonText);
            // "message" must parse as an integer greater than zero; text that is not a number
            // throws and ends the coroutine before the reload.
            if (int.Parse(StaticFunctionList.getJsonData(j, "message")) > 0)
            {
                if ((j["code"]).ToString().Equals("0") || (j["code"]).ToString().Equals("1"))
                {
                    Debug.Log(j["code"]);
                    Debug.Log(j["message"]);
                    JsonData data = j["data"];

                    for (int i = 0; i < data.Count; i++)
                    {
                        FurnitureSuitPara singleData = new FurnitureSuitPara();

                        singleData.productCode = StaticFunctionList.getJsonData(data[i], "productCode");
                        singleData.productName = StaticFunctionList.getJsonData(data[i], "productName");
                        singleData.productIcon_url = StaticFunctionList.getJsonData(data[i], "productIcon");
                        singleData.productDescribe = StaticFunctionList.getJsonData(data[i], "productDesc");

                        singleData.productSeller = StaticFunctionList.getJsonData(data[i], "productSeller");
                        singleData.productAddress = StaticFunctionList.getJsonData(data[i], "productAddress");
                        singleData.productMobile = StaticFunctionList.getJsonData(data[i], "productMobile");
                        singleData.productPhone = StaticFunctionList.getJsonData(data[i], "productPhone");
                        _data.Add(singleData);
                    }
                }
                else
                {
                    // Reached only when "message" is positive but "code" is neither "0" nor "1";
                    // the list is left unchanged.
                    Debug.Log("error");
                }
            }
        }
        // The scroller is reloaded before the request is disposed, and no end-of-frame wait
        // follows, so the coroutine ends in the same frame.
        _scroller.ReloadData();
        _w.Dispose();
    }


    /// <summary>
    /// Returns true only for a key that exists and whose trimmed text is exactly "true" or "True".
    /// A JSON boolean true prints as "True" and passes, as does the string " true ". "TRUE", 1 and
    /// a missing key all give false.
    /// </summary>
    public static bool getBoolJsonData(JsonData _json, string _key)
    {
        string result = null;
        // Keys are looked up in _json, so it must be a JSON object, not an array or a plain value.
        if (_json.Keys.Contains(_key))
        {

            result = (_json[_key]).ToString().Trim();

        }
        else
        {

            // A missing key is treated the same as an explicit false, so callers cannot tell the
            // two apart.
            return false;
        }
        if (result == "true" || result == "True") return true;
        else { return false; }
    }

    /// <summary>
    /// Returns the value's trimmed text, or null when the key is missing or the value is blank. For
    /// example, "  Oak  " gives "Oak", while "" and "   " both give null, so callers can use a
    /// single null test for both absent and empty values.
    /// </summary>
    public static string getJsonData(JsonData _json, string _key)
    {
        if (_json.Keys.Contains(_key))
        {

            // Only the "pictureIcon" key is logged, which leaves a console trace of each icon
            // value read through this helper.
            if (_key == "pictureIcon")
            {
                Debug.Log("icon: " + (_json[_key]).ToString());
            }
            // The trimmed text is compared with "", so a value made only of spaces counts as empty
            // and returns null, just like a missing key.
            if ((_json[_key]).ToString().Trim() == "")
            {
                return null;
            }
            else
            {
                return (_json[_key]).ToString().Trim();
            }
        }
        else
        {

            return null;
        }
    }
}
