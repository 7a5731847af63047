/*
 * Shows the details of one furniture record (ProductPara) on a screen and wires that screen's
 * buttons. Each component registers itself in a static dictionary by type, so the static
 * isHideDetailsUI can reach the search screen. A caller runs one of the Init overloads first,
 * because the favourite, AR and image steps all read productPara. The favourite button saves
 * through DBManager and stays on the screen. The see button hands productPara to the single-item
 * AR view. DetailBackbtn and productmask slide the Search_Product_detail_UI panel in and out, and
 * isproductshow tracks its state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using EnhancedScrollerDemos.MultipleCellTypesDemo;
using ElraNix.Data;
using DG.Tweening;
using UnityEngine.Events;
public class ProductDetails : BaseDetail
{

    public static ProductDetails instance;
    /// <summary>
    /// Static and shared, so it lives across scene reloads; a later Awake with the same type takes
    /// the entry over.
    /// </summary>
    public static Dictionary<ProductDetailsType, ProductDetails> productDetailsDict;
    public enum ProductDetailsType
    {
        productSearch,
        productScan
    }
    /// <summary>
    /// Awake reads this to pick the dictionary slot, so it must be set on the component before the
    /// object wakes.
    /// </summary>
    public ProductDetailsType type;
    private ProductPara productPara;

    public Button DetailBackbtn;
    public Button productmask;
    public bool isproductshow;


    /// <summary>
    /// Only the three-argument Init sets this. addProductPara passes the new favourite count to it
    /// when it is a CellProductSearch.
    /// </summary>
    CellView cellView;
    void Awake()
    {
        if (productDetailsDict == null)
        {
            productDetailsDict = new Dictionary<ProductDetailsType, ProductDetails>();
        }

        // The last object to wake with a type holds its entry, so a reloaded scene replaces the
        // screens of the one before.
        productDetailsDict[type] = this;

    }
    private void OnEnable()
    {

    }
    // Use this for initialization
    protected override void Start()
    {
        base.Start();
        addFavorityBtn.onClick.AddListener(saveProductPara);

        if (back_Btn != null)
        {
            back_Btn.onClick.AddListener(() => { UIManager.Instance.getInterfaceBack(MainUI.instance.Product_Detail_UI); });
        }

        if (DetailBackbtn != null)
        {
            isproductshow = false;
            DetailBackbtn.onClick.AddListener(ShowDetailUI);
            productmask.onClick.AddListener(HideDetailIUI);
        }
        seeBtn.onClick.AddListener(viewSingleAR);
    }
    public ProductPara getProductPara()
    {
        return productPara;
    }
    /// <summary>
    /// Dropping productPara means favourite and AR actions have no record until the next Init.
    /// </summary>
    public override void clearThisInterface()
    {
        base.clearThisInterface();
        productPara = null;
    }
    /// <summary>
    /// 自有家具方法，对于一起的数据基本类型使用的结构
    /// </summary>
    /// <param name="_para"></param>
    public void Init(ProductPara _para)
    {
        clearThisInterface();
        Debug.Log("家具详情页初始化");
        productPara = _para;
        is_icon_image_downloaded = false;
        likeNum.text = _para.likeNum.ToString();
        Seller.text = _para.seller;
        product_Name.text = _para.product_name;
        storeAddres.text = _para.storeAddress;
        product_Type.text = _para.product_type;
        product_Material.text = _para.product_material;

        // The larger of width and length is always shown as the length. For example, width 1200
        // and length 800 are shown as length 1200 and width 800. The swap reads product_length
        // again because real_length has already been overwritten.
        int real_width = _para.product_width;
        int real_length = _para.product_length;
        if (real_width > real_length)
        {
            real_length = real_width;
            real_width = _para.product_length;
        }
        product_Size.text = "长" + real_length + "×宽" + real_width + "×高" + _para.product_height.ToString() + " (mm)";
        product_Description.text = _para.product_description;
        store_phone_text.text = CallPhoneFunction.instance.getPhone(productPara.store_phone, store_phone_btn);
        store_mobile_text.text = CallPhoneFunction.instance.getMobilePhone(productPara.store_mobile, store_mobile_btn);
        icon_Image.sprite = null;
        StartCoroutine(loadProductImage());
    }
    /// <summary>
    /// 画作直接跳转的ui
    /// </summary>
    /// <param name="_para"></param>
    /// <param name="_icon_image"></param>
    public void Init(ProductPara _para, Sprite _icon_image)
    {
        Debug.Log("从其他页面跳转到商品详情页面！");
        if (_para == null)
        {
            Debug.Log("input _para is null!!!!");
            return;
        }
        productPara = _para;
        likeNum.text = _para.likeNum.ToString();
        icon_Image.sprite = _icon_image;
        product_Name.text = _para.product_name;
        storeAddres.text = _para.storeAddress;
        Seller.text = _para.seller;
        product_Type.text = _para.product_type;
        product_Material.text = _para.product_material;
        int real_width = _para.product_width;
        int real_length = _para.product_length;
        if (real_width > real_length)
        {
            real_length = real_width;
            real_width = _para.product_length;
        }
        // Uses the same length-first ordering as the one-argument Init, so both entry paths show
        // sizes the same way.
        product_Size.text = "长" + real_length.ToString() + "×宽" + real_width.ToString() + "×高" + _para.product_height.ToString() + " (mm)";
        product_Description.text = _para.product_description;
        store_phone_text.text = CallPhoneFunction.instance.getPhone(_para.store_phone, store_phone_btn);
        store_mobile_text.text = CallPhoneFunction.instance.getMobilePhone(_para.store_mobile, store_mobile_btn);
    }
    /// <summary>
    /// 搜索的页面进入
    /// </summary>
    /// <param name="_para"></param>
    /// <param name="_icon_image"></param>
    /// <param name="_cell"></param>
    public void Init(ProductPara _para, Sprite _icon_image, CellView _cell)
    {
        Init(_para, _icon_image);
        cellView = _cell;
    }
    /// <summary>
    /// save product para
    /// </summary>
    public void saveProductPara()
    {
        Debug.Log("ProductDetails addProductPara!");
        addProductPara();
    }
    /// <summary>
    /// There is no guard for a missing productPara, so an Init must have run first. A record
    /// already in the database only triggers the "already added" prompt, and a false result from
    /// saveProductInfo ends the method. On success it refreshes the count here and in the search
    /// cell, confirms the add, and passes the id and count to FurnitureSuitController.
    /// </summary>
    public void addProductPara()
    {
        if (DBManager.instance != null)
        {
            Debug.Log("add product para ProductDetails!" + productPara.product_id);
            if (DBManager.instance.HaveProductInfo(productPara.product_id))
            {
                if (MainUI.instance != null)
                {
                    MainUI.instance.confirmAlreadyAddToFavoritePrevious();
                }
            }
            else
            {
                if (DBManager.instance.saveProductInfo(productPara))
                {
                    likeNum.text = productPara.likeNum.ToString();
                    if (cellView != null)
                    {
                        // Only a CellProductSearch takes the count; any other cell type, or no
                        // cell at all, is just logged.
                        if (cellView is CellProductSearch)
                        {
                            (cellView as CellProductSearch).setFavoriteNum(productPara.likeNum, productPara.product_id);
                        }
                        else
                        {
                            Debug.Log("cellView type is not correct!");
                        }
                    }
                    else
                    {
                        Debug.Log("cell view is null!!!");
                    }
                    Debug.Log("save product para success!!!");
                    if (MainUI.instance != null)
                    {
                        MainUI.instance.confirmAddToFavorite();
                    }

                    FurnitureSuitController.staticUpdateData(productPara.product_id, productPara.likeNum);
                }
            }
        }
        else
        {
            Debug.Log("Local database not exist!");
        }
    }
    /// <summary>
    /// Looks for "&lt;path&gt;&lt;icon_name&gt;.jpg" on disk and builds a sprite over the whole
    /// texture with a bottom-left pivot. Otherwise, the component hands itself to
    /// TextureLoad.DownloadImages. Both branches wait for the end of the frame before finishing.
    /// </summary>
    public IEnumerator loadProductImage()
    {
        string path = this.path + productPara.icon_name + ".jpg";
        if (System.IO.File.Exists(path))
        {
            WWW w = new WWW("file:///" + this.path + productPara.icon_name + ".jpg");
            yield return w;
            Texture2D texture = w.texture;
            icon_Image.type = Image.Type.Simple;
            icon_Image.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0, 0));
            w.Dispose();
        }
        else
        {
            if (TextureLoad.instance != null)
            {
                TextureLoad.instance.DownloadImages(this);
            }
        }
        yield return new WaitForEndOfFrame();
    }
    /// <summary>
    /// productPara goes to the AR view as is, with no conversion. The mode is set before gotoAR so
    /// that AR opens in single real view.
    /// </summary>
    public void viewSingleAR()
    {
        Debug.Log("Inside viewSingleAR!");
        SelectedCellManager.singleViewPara = productPara;
        ARContent.currentARContentEnum = ARContentEnum.SingleRealView;
        if (ARUI.instance != null)
        {
            ARUI.instance.gotoAR(true);
        }
        else
        {
            Debug.LogError("Error,Can not find ARUI instance!");
        }
    }
    /// <summary>
    /// Each press flips the state. Showing moves the panel to the local origin over 0.6 s with
    /// OutQuad and turns the mask on. Hiding moves it to y = -2330 with InQuad and turns the mask
    /// off.
    /// </summary>
    public void ShowDetailUI()
    {
        Debug.Log("ShowDetailsUI from isproductshow = " + isproductshow);
        isproductshow = !isproductshow;
        if (isproductshow == true)
        {
            MainUI.instance.Search_Product_detail_UI.transform.DOLocalMove(new Vector3(0f, 0f, 0f), 0.6f).SetEase(Ease.OutQuad);
            productmask.gameObject.SetActive(true);

        }
        else
        {
            MainUI.instance.Search_Product_detail_UI.transform.DOLocalMove(new Vector3(0f, -2330f, 0f), 0.6f).SetEase(Ease.InQuad);
            productmask.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Only acts while the panel is shown, so a repeated call does nothing.
    /// </summary>
    public void HideDetailIUI()
    {
        Debug.Log("HideDetailsUI");
        if (isproductshow == true)
        {
            isproductshow = false;
            MainUI.instance.Search_Product_detail_UI.transform.DOLocalMove(new Vector3(0f, -2330f, 0f), 0.6f).SetEase(Ease.InQuad);
            productmask.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// 是否隐藏详细
    /// </summary>
    /// <returns></returns>
    public static bool isHideDetailsUI()
    {
        if (productDetailsDict[ProductDetailsType.productSearch])
        {
            if (productDetailsDict[ProductDetailsType.productSearch].isproductshow)
            {
                productDetailsDict[ProductDetailsType.productSearch].HideDetailIUI();
                return true;
            }
        }
        return false;
    }
}
