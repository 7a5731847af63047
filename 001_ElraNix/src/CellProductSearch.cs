/*
 * Displays one product row in a scrolling search list. SetData fills the texts, phone buttons,
 * stock styling and selection sprite from a ProductData. It also resets the icon state to
 * NotStart, so a later OnEnable starts loadProductImage, which waits for the data and passes the
 * cell to TextureLoad. Clicking the cell or its icon reads para.status: "offline" and "null" show
 * a one-second notice through MainUI, while "online" opens the shared productSearch detail panel.
 * The select button toggles the product in the static SelectedCellManager list and then resizes
 * the selected-items container.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using EnhancedScrollerDemos.MultipleCellTypesDemo;
using UnityEngine.EventSystems;
using DG.Tweening;

public class CellProductSearch : CellView , IPointerClickHandler
{
    /// <summary>
    /// Controls whether OnEnable loads the icon: NotStart or DownloadError starts a load, and
    /// SetData puts it back to NotStart.
    /// </summary>
    public DownloadState icon_load_state = DownloadState.NotStart;
    public ProductData productData;

    public Text productName_text;
    public Image product_icon_image;
    public Text product_brand_text;
    public Text store_phone_text;
    public Text store_mobile_text;
    public Text seller_text;
    public Button store_phone_btn,store_mobile_btn;

    public Sprite modelhave_01;
    public Sprite modelhave_02;
    public Sprite no_model_01;
    public Sprite no_model_02;
    public Image Model_Judge;

    public GameObject outofStore_img;

    public Button product_icon_image_Btn;
	public Text favouriteNum;

    public Button seSelectBtn;
    public Sprite SelectedSp;
    public Sprite NoSelectedSp;
    /// <summary>
    /// Set only by loadProductImage's error branch; while it is true, a click on the icon retries
    /// the load.
    /// </summary>
    private bool isDownLoadError;
    /// <summary>
    /// Mirrors productData.is_select; setSelectState and OnButtonSelectClick keep the two in step.
    /// </summary>
    private bool isSelected=false;

    /// <summary>
    /// Static, so every cell shares one value, and each Awake writes it again.
    /// </summary>
    static string path;

    void Awake()
    {
        path = StaticFunction.GetPersistentDataPath();
    }

    // Use this for initialization
    void OnEnable()
    {
        // The state becomes Downloading before the coroutine starts, so enabling the cell again
        // while a load is running starts no second load; the old sprite is cleared until the new
        // one arrives.
        if (icon_load_state == DownloadState.NotStart||icon_load_state==DownloadState.DownloadError)
        {
            icon_load_state = DownloadState.Downloading;
            product_icon_image.sprite = null;
            StartCoroutine(loadProductImage());

        }
    }

    void Start()
    {
        seSelectBtn.onClick.AddListener(OnButtonSelectClick);
        product_icon_image_Btn.onClick.AddListener(clickIconImage);
    }

    //刷新单个cellview
    public override void RefreshCellView()
    {
        // Only the selection sprite and the like count are refreshed here; name, phones and stock
        // styling keep what the last SetData set.
        setSelectState(productData.is_select);
        favouriteNum.text = productData.para.likeNum.ToString();
    }
    //刷新所有dataview
    public override void RefreshAllDataCellView()
    {
        SetData(productData);
    }

    public override void setFavoriteNum(int num, string _id)
	{
		Debug.Log("setFavoriteNum in CellProductSearch!!!");
		base.setFavoriteNum(num,_id);
        // The count changes only when the id matches this cell's product; any other id is just
        // logged.
        if (_id.Equals(productData.para.product_id))
        {
            favouriteNum.text = num.ToString();
        }
        else
        {
            Debug.Log("product id is not equal!!!");
        }
	}

    public override void SetData(Data _data)
    {
        base.SetData(_data);

        productData = _data as ProductData;
        setSelectState(productData.is_select);
        productName_text.text = productData.para.product_name;
        // Also copies the id into product_id, a field this class uses but does not declare.
        product_id = productData.para.product_id;
        product_brand_text.text = productData.para.seller;
		favouriteNum.text = productData.para.likeNum.ToString();
        store_phone_text.text = CallPhoneFunction.instance.getPhone(productData.para.store_phone, store_phone_btn);
        store_mobile_text.text = CallPhoneFunction.instance.getMobilePhone(productData.para.store_mobile, store_mobile_btn, true);
        seller_text.text = productData.para.storeAddress;

        // A null status skips the stock styling, so whatever the last call to ProductStockState
        // set stays in place.
        if (productData.para.status != null)
        {
            ProductStockState(productData.para.status);
        }

        // SetData starts no download itself; this reset makes the next OnEnable load the new
        // product's icon.
        icon_load_state = DownloadState.NotStart;
    }

    void clickIconImage()
    {
        // The retry runs as a coroutine, and the click still goes on to the status checks below.
        if (isDownLoadError)
        {
            StartCoroutine(loadProductImage());
        }

		//判断当前选中的产品状态是否是已下架
        if (productData.para.status.Equals("offline"))
        {
            string news = "该商品已下架 !";
            StartCoroutine(MainUI.instance.SetObjFalse(MainUI.instance.Wrong_code_news, MainUI.instance.Wrong_code_newsText, news, 1f));
            return;
        }


        if (productData.para.status.Equals("online"))
        {
            Debug.Log("get product Details ,and so on ,maybe too much on onclick here @@@@@@@@@@@@@@@@@");
            // Uses the Unity object truth test on the panel. It is shown before Init receives the
            // data, the current icon sprite (which may still be empty) and this cell.
            if(ProductDetails.productDetailsDict[ProductDetails.ProductDetailsType.productSearch])
            {
                ProductDetails.productDetailsDict[ProductDetails.ProductDetailsType.productSearch].ShowDetailUI();
                ProductDetails.productDetailsDict[ProductDetails.ProductDetailsType.productSearch].Init(productData.para, product_icon_image.sprite,this);
            }

        }
        //并且模型不能是null
        else if (productData.para.status == "null")
        {
            string news = "商品在审核中 !";
            StartCoroutine(MainUI.instance.SetObjFalse(MainUI.instance.Wrong_code_news, MainUI.instance.Wrong_code_newsText, news, 1f));
        }

    }
    /// <summary>
    /// With "offline", shows the out-of-stock image, greys both phone texts to RGB 160,160,160 and
    /// uses the _02 badges; with "online", hides it, uses blue 64,162,217 and the _01 badges. The
    /// "model" badge needs both isRealViewReady and hasRealView.
    /// </summary>
    public void ProductStockState(string storeStatus)
    {
        if (storeStatus.Equals(null))
        {
            return;
        }
        else if (storeStatus.Equals("offline"))
        {
            //缺货提示
            outofStore_img.SetActive(true);
            //缺货变灰
            store_phone_text.color = new Color(160f / 255, 160f / 255, 160f / 255);
            store_mobile_text.color = new Color(160f / 255, 160f / 255, 160f / 255);
			if(productData.para.isRealViewReady && productData.para.hasRealView){
                Model_Judge.sprite = modelhave_02;
            }else{
                Model_Judge.sprite = no_model_02;
            }
        }
        else if (storeStatus.Equals("online"))
        {
            outofStore_img.SetActive(false);
            store_phone_text.color = new Color(64f / 255, 162f / 255, 217f / 255);
            store_mobile_text.color = new Color(64f / 255, 162f / 255, 217f / 255);
            if(productData.para.isRealViewReady && productData.para.hasRealView){
                Model_Judge.sprite = modelhave_01;
            }else{
                Model_Judge.sprite = no_model_01;
            }
        }
    }

    /// <summary>
    /// Changes only the button sprite and the flag, never the shared selection list.
    /// </summary>
    public void setSelectState(bool _is_select)
    {
        isSelected = _is_select;
        if (_is_select)
        {
            this.seSelectBtn.GetComponent<Image>().sprite = SelectedSp;
        }
        else
        {
            this.seSelectBtn.GetComponent<Image>().sprite = NoSelectedSp;
        }
    }

    public ProductPara getProductPara()
    {
        return productData.para;
    }


    void OnButtonSelectClick()
    {
        // Flips the flag and writes it back into productData, so RefreshCellView and SetData show
        // the same state later.
        isSelected = !isSelected;
        productData.is_select = isSelected;
        if (isSelected)
        {
            Debug.Log("选中");
            this.seSelectBtn.GetComponent<Image>().sprite = SelectedSp;

            // The shared list is created lazily on the first selection.
            if (SelectedCellManager.selected_product_data_list == null)
            {
                SelectedCellManager.selected_product_data_list = new List<Data>();
            }

            // The Contains check keeps one entry per product even if the same data is selected
            // from two cells.
            if (!SelectedCellManager.selected_product_data_list.Contains(productData))
            {
                Debug.Log("添加产品" + productData.para);
                SelectedCellManager.selected_product_data_list.Add(productData);
            }

        }
        else
        {
            // With no list to remove from, this returns early and skips the sprite change, count
            // refresh and resize.
            if (SelectedCellManager.selected_product_data_list == null)
            {
                return;
            }
            SelectedCellManager.selected_product_data_list.Remove(productData);
            Debug.Log("不选择");
            this.seSelectBtn.GetComponent<Image>().sprite = NoSelectedSp;
        }

        // The count is refreshed before the container is resized.
        SelectedCellManager.resetSelectedProductDataNumber();

        resetContainerRect(true);
    }

    /// <summary>
    /// Moves the bottom offset of the grandparent RectTransform. With exactly one selected product
    /// it is set to 147; with no products and no pictures it is set to 0; other counts leave it
    /// unchanged. Example: selecting the first product gives a count of 1 and an offset of 147;
    /// deselecting it with no pictures selected gives 0 and 0. selected_picture_data_list must not
    /// be null when the product list is empty.
    /// </summary>
    public void resetContainerRect(bool _isadd)
    {
        if (SelectedCellManager.selected_product_data_list.Count==1)
        {
            //改变锚点
            GameObject selectedScrollerContainer= transform.parent.parent.gameObject;
            if (selectedScrollerContainer)
            {
                Debug.Log("selected on ! obj.name is "+selectedScrollerContainer.name);
                RectTransform rt = selectedScrollerContainer.GetComponent<RectTransform>();
                if (rt)
                {
                    Debug.Log("Change rect: ");
                    rt.offsetMin = new Vector2(rt.offsetMin.x, 147);
                }
            }
        }
        else if (SelectedCellManager.selected_product_data_list.Count == 0 && SelectedCellManager.selected_picture_data_list.Count == 0)
        {
            //改变锚点
            GameObject selectedScrollerContainer = transform.parent.parent.gameObject;
            if (selectedScrollerContainer)
            {
                RectTransform rt = selectedScrollerContainer.GetComponent<RectTransform>();
                if (rt)
                {
                    rt.offsetMin = new Vector2(rt.offsetMin.x, 0);
                }
            }
        }
    }

    public IEnumerator loadProductImage()
    {
        // Polls once per frame until SetData supplies data, then waits one more frame; a null
        // product_id ends the load.
        while (productData == null)
        {
            yield return new WaitForEndOfFrame();
        }
        yield return new WaitForEndOfFrame();
        if (productData.para.product_id == null)
        {
            yield break;
        }
        // Shows the "shibai" resource sprite and enables the click retry. This branch runs only if
        // the state is DownloadError when this point is reached.
        if (icon_load_state == DownloadState.DownloadError)
        {
            product_icon_image.sprite = Resources.Load<Sprite>("shibai");
            icon_load_state = DownloadState.DownloadError;
            isDownLoadError = true;
        }else 
        {            
            if (TextureLoad.instance != null)
			{
				TextureLoad.instance.DownloadImage(this);

                // Marked Downloaded right after handing the cell to TextureLoad. If
                // TextureLoad.instance is null, the state stays Downloading and OnEnable will not
                // start another load.
                icon_load_state = DownloadState.Downloaded;
			}
				
		}

        yield return new WaitForEndOfFrame();
    }
	/// <summary>
	/// Handles the three statuses the same way as clickIconImage, but without the retry.
	/// </summary>
	public void OnPointerClick(PointerEventData eventData)
	{
		Debug.Log("productData.para.status==="+productData.para.status);
		//首先判断当前选中的产品状态是否是已下架
		if (productData.para.status.Equals("offline"))
		{
            string news = "该商品已下架 !"; 
            StartCoroutine(MainUI.instance.SetObjFalse(MainUI.instance.Wrong_code_news, MainUI.instance.Wrong_code_newsText, news, 1f));
            return;
		}
			
		if (productData.para.status.Equals("online"))
		{
            if(ProductDetails.productDetailsDict[ProductDetails.ProductDetailsType.productSearch])
            {
                ProductDetails.productDetailsDict[ProductDetails.ProductDetailsType.productSearch].ShowDetailUI();
                ProductDetails.productDetailsDict[ProductDetails.ProductDetailsType.productSearch].Init(productData.para, product_icon_image.sprite, this);
            }
            
		}
        //并且模型不能是null
        else if (productData.para.status=="null")
        {
            string news = "商品在审核中 !";
            StartCoroutine(MainUI.instance.SetObjFalse(MainUI.instance.Wrong_code_news, MainUI.instance.Wrong_code_newsText, news, 1f));
        }
	}
}
