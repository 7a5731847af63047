/*
 * Shows a furniture suite's detail page: header texts, an icon and one SingleFurniture box per
 * product in the suite. Each enable clears the page, then LoadProductPara fills product_List from
 * the static url through JsonParse and builds a box under content for each entry. Init later fills
 * the header from a FurnitureSuitPara and the icon of the suite cell. The favourite button hands
 * cacheProductPara, set elsewhere, to StaticFunctionList and clears it. GetProductPara parses a
 * product response with LitJson into the same list.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using EnhancedScrollerDemos.MultipleCellTypesDemo;
using DG.Tweening;
using System;
using EnhancedUI.EnhancedScroller;

public class WelvoRaDetail : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so other scripts reach the most recently awakened page without a reference.
    /// </summary>
    public static WelvoRaDetail instance;
    public Text suitName_text, suitBrandname_text, suitAddress_text, suitPhone_text, suitMobile_text;
    public Button suitPhone_btn, suitMobile_btn;
    public Image suitIcon;

    /// <summary>
    /// Static, so it can be set before the page is enabled; OnEnable loads whatever it holds at
    /// that moment.
    /// </summary>
    public static string url;



    private List<ProductPara> product_List;
    public Transform content;
    public GameObject singleFurniture_Prefab;
    public Button back_Btn, addFavorityBtn, seeBtn;
    private List<GameObject> singleBoxList;
    public static bool oneFlag = false;
    /// <summary>
    /// The favourite button passes this to addProductPara and then nulls it, so a second tap passes
    /// null.
    /// </summary>
    public ProductPara cacheProductPara = null;


    void OnEnable()
    {
        // Lists are replaced on every enable, and the boxes of the previous visit go with them.
        foreach (Transform box in content) Destroy(box.gameObject);
        singleBoxList = new List<GameObject>();
        oneFlag = false;
        product_List = new List<ProductPara>();
        // The header shows placeholders until Init supplies the suite's details.
        clearThisInterface();
        // url is the opened suite's product list, set by the suite cell before it opens this page.
        StartCoroutine(LoadProductPara(url));
    }
    void Awake()
    {
        instance = this;
    }
    void Start()
    {
        addFavorityBtn.onClick.AddListener(() => {
            StaticFunctionList.addProductPara(cacheProductPara);
            cacheProductPara = null;
        });
        back_Btn.onClick.AddListener(() => {
            // Passes this page's own UI object so UIManager can step back from it.
            UIManager.Instance.getInterfaceBack(MainUI.instance.Welvora_Detail_UI);
        });
        //看效果
        seeBtn.onClick.AddListener(() => {
            UIBackBtnManager.Instance.OnGalbevelDetail_back();
        });
    }



    public void Init(FurnitureSuitPara para, Image _forniture_suit_icon)
    {
        suitName_text.text = para.productName;
        suitBrandname_text.text = para.productSeller;
        suitAddress_text.text = para.productAddress;
        suitIcon.sprite = _forniture_suit_icon.sprite;
        // getPhone returns the text to display and is also given the button it belongs to.
        suitPhone_text.text = CallPhoneFunction.instance.getPhone(para.productPhone, suitPhone_btn);
        suitMobile_text.text = CallPhoneFunction.instance.getMobilePhone(para.productMobile, suitMobile_btn);
    }

    public void clearThisInterface()
    {
        string init_string = "- -";
        suitName_text.text = init_string;
        suitBrandname_text.text = init_string;
        suitAddress_text.text = init_string;
        suitPhone_text.text = init_string;
        suitMobile_text.text = init_string;
        // Clearing the sprite keeps the previous suite's icon from showing before Init runs again.
        suitIcon.sprite = null;
    }


    /// <summary>
    /// Toggles only boxes whose sibling index is greater than _index. For example, with four boxes
    /// and _index 1, the boxes at sibling indices 2 and 3 change; the box at _index and those
    /// before it stay as they are.
    /// </summary>
    public void ShowFurnitureBox(int _index, bool _active)
    {
        for (int i = 0; i < product_List.Count; ++i)
        {
            if (singleBoxList[i].transform.GetSiblingIndex() > _index)
            {
                singleBoxList[i].SetActive(_active);
            }
        }
    }


    #region UI上面的信息读取方法
    IEnumerator LoadProductPara(string url)
    {
        // Waits until JsonParse has filled product_List, so boxes are built only after the load
        // completes.
        yield return StartCoroutine(JsonParse.GetProductParaFromUrl(product_List, url));
        for (int i = 0; i < product_List.Count; ++i)
        {
            GameObject singleFurniture_obj = AddChild(content, singleFurniture_Prefab);
            singleFurniture_obj.name = "SingleFurniture" + i.ToString();
            singleBoxList.Add(singleFurniture_obj);
            SingleFurniture singleFurniture = singleFurniture_obj.GetComponent<SingleFurniture>();
            // The new box is reset first, then given its product name and the whole ProductPara
            // for later use.
            singleFurniture.clearThisInterface();
            singleFurniture.subProductName.text = product_List[i].product_name;
            singleFurniture.para = product_List[i];
            
        }

    }
    //加载子家具
    public GameObject AddChild(Transform parent, GameObject prefab)
    {
        GameObject go = Instantiate(prefab);
        // With a null parent the new object is still returned, left at the scene root.
        if (go != null && parent != null)
        {
            Transform t = go.transform;
            // With worldPositionStays false, the prefab's local position, rotation and scale are
            // kept relative to content.
            t.SetParent(parent, false);
            // The layer is copied from the parent so layer-filtered cameras and raycasts treat the
            // box like the rest of the page.
            go.layer = parent.gameObject.layer;
        }

        return go;
    }
    /// <summary>
    /// Requests the url directly and appends one ProductPara per element of data when the response
    /// code is 0. On a request error or any other code, product_List is left unchanged.
    /// </summary>
    IEnumerator GetProductPara(string _url)
    {
        WWW www = new WWW(_url);
        yield return www;
        if (www.error == null)
        {
            string product_text = (www.text).Trim();

            JsonData furnitureData = JsonMapper.ToObject(product_text);
            if (furnitureData["code"].ToString().Equals("0"))
            {
                Debug.Log(furnitureData["code"]);
                Debug.Log(furnitureData["message"]);
                Debug.Log(furnitureData["data"]);

                JsonData subProductDataList = furnitureData["data"];
                for (int i = 0; i < subProductDataList.Count; ++i)
                {
                    ProductPara para = new ProductPara();
                    para.product_name = StaticFunctionList.getJsonData(subProductDataList[i], "productName");
                    para.product_id = StaticFunctionList.getJsonData(subProductDataList[i], "productId");
                    para.icon_name = StaticFunctionList.getJsonData(subProductDataList[i], "productImageName");
                    para.seller = StaticFunctionList.getJsonData(subProductDataList[i], "seller");
                    para.store_phone = StaticFunctionList.getJsonData(subProductDataList[i], "storePhone");
                    para.store_mobile = StaticFunctionList.getJsonData(subProductDataList[i], "storeMobile");
                    para.storeAddress = StaticFunctionList.getJsonData(subProductDataList[i], "storeAddress");
                    para.brand_icon_url = StaticFunctionList.getJsonData(subProductDataList[i], "storeLogo");
                    // storeLogo is tried first; sellerLogo is read only when that lookup returns
                    // null.
                    if (para.brand_icon_url == null)
                    {
                        para.brand_icon_url = StaticFunctionList.getJsonData(subProductDataList[i], "sellerLogo");
                    }

                    para.status = StaticFunctionList.getJsonData(subProductDataList[i], "status");
                    para.product_material = StaticFunctionList.getJsonData(subProductDataList[i], "productMaterial");
                    para.product_type = StaticFunctionList.getJsonData(subProductDataList[i], "marque");
                    // The dimensions are parsed as integers straight from the JSON; a non-integer
                    // value throws and ends the coroutine before the later products are added.
                    para.product_length = int.Parse(subProductDataList[i]["productLength"].ToString());
                    para.product_width = int.Parse(subProductDataList[i]["productWidth"].ToString());
                    para.product_height = int.Parse(subProductDataList[i]["productHeight"].ToString());
                    para.icon_url = StaticFunctionList.getJsonData(subProductDataList[i], "productImage");
                    para.product_description = StaticFunctionList.getJsonData(subProductDataList[i], "productDescript");
                    para.likeNum = int.Parse(StaticFunctionList.getJsonData(subProductDataList[i], "favorite"));
                    // The isdelete flag maps directly onto isOutOfStock.
                    if (StaticFunctionList.getBoolJsonData(subProductDataList[i], "isdelete"))
                    {
                        para.isOutOfStock = true;
                    }
                    else
                    {
                        para.isOutOfStock = false;
                    }

                    // hasView sets hasRealView. Only when hasComplete is also true is the view
                    // marked ready and modelName read; otherwise unique_model_name stays unset.
                    if (StaticFunctionList.getBoolJsonData(subProductDataList[i], "hasView"))
                    {
                        para.hasRealView = true;
                        if (StaticFunctionList.getBoolJsonData(subProductDataList[i], "hasComplete"))
                        {
                            para.isRealViewReady = true;
                            para.unique_model_name = StaticFunctionList.getJsonData(subProductDataList[i], "modelName");
                        }
                        else
                        {
                            para.isRealViewReady = false;
                        }

                    }
                    else
                    {
                        para.hasRealView = false;
                        para.isRealViewReady = false;
                    }


                    product_List.Add(para);

                }
            }
        }

        // Runs on both the success and the error path, releasing the request before the final wait
        // for end of frame.
        www.Dispose();
        yield return new WaitForEndOfFrame();
    }
    #endregion
}
