/*
 * Shows one store's header and a paged list of its products and pictures in an EnhancedScroller.
 * Init fills the header, fetches the banner when no image is given, and loads items 1 to 10
 * through LoadData. After that, each drag start calls OnValueChange2, which asks AutoSearch for
 * the next step_num items. Both loaders pass _data to JsonParse.GetProductParaFromJsonStr, set
 * index_end to _data.Count after a successful reply, and reset currentDownloadState at the end so
 * the next request can start. The scroller reads _data through the three delegate methods, and
 * goback clears selections and isInit when leaving.
 */
using System.Collections;
using System.Collections.Generic;
using EnhancedUI.EnhancedScroller;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using EnhancedScrollerDemos.MultipleCellTypesDemo;

public class StoreDestailControl : MonoBehaviour, IEnhancedScrollerDelegate, IBeginDragHandler, IEndDragHandler
{
    public static StoreDestailControl instance;
    public Button back_Btn;
    public Image storeImage;
    public Text storeName;
    public Button storePhoneBtn;
    public Text storePhone_text;
    public Text StoreDescribe;
    public Text storeDescribe_big;
    public Button little_image_btn;
    public Button big_image_btn;

    /// <summary>
    /// Brand id that AutoSearch reuses for every later page.
    /// </summary>
    private string brandid;

    private List<Data> _data;
    public EnhancedScroller scroller;
    public EnhancedScrollerCellView cellPrefab;
    public EnhancedScrollerCellView productCellViewPrefab;
    public EnhancedScrollerCellView pictureCellViewPrefab;

    public RectTransform _content;

    private bool isInit = false;
    private bool isLoadBanner = false;

    /// <summary>
    /// Inclusive item range of the latest request; step_num is how many more items each drag asks
    /// for.
    /// </summary>
    private int index_start = 0;
    private int index_end;
    private int step_num = 8;

    public int cellPadiding;
    private int current_index;
    /// <summary>
    /// Prevents overlapping loads: it is set to Downloading before a loader starts and back to
    /// NotStart when that loader ends.
    /// </summary>
    private DownloadState currentDownloadState = DownloadState.NotStart;

    private Vector2 prePointPos;

    /// <summary>
    /// Set by AutoSearch when an empty page arrives while the list end is on screen; OnEndDrag
    /// consumes it.
    /// </summary>
    private bool note_no_more_product = false;
    private void Awake()
    {
        instance = this;
        _data = new List<Data>();

        // Makes the scroller call GetNumberOfCells, GetCellViewSize and GetCellView on this
        // object.
        scroller.Delegate = this;
    }

    void OnEnable()
    {
        // Cells are refreshed only when data exists; the image buttons go back to the small-image
        // state on every enable.
        if (_data.Count > 0)
        {
            scroller.RefreshActiveCellViews();
        }

        little_image_btn.gameObject.SetActive(true);
        big_image_btn.gameObject.SetActive(false);
    }

    private void OnDisable()
    {
        MainUI.instance.wrong_code_image.SetActive(false);
        // A loader cut off when the object is deactivated never reaches its own reset, which would
        // leave Downloading set and block every later request.
        currentDownloadState = DownloadState.NotStart;
    }
    // Use this for initialization
    void Start()
    {
        ListenAllButton();

        // The two buttons swap visibility, so only one of them is shown at a time.
        little_image_btn.onClick.AddListener(() =>
        {
            little_image_btn.gameObject.SetActive(false);
            big_image_btn.gameObject.SetActive(true);
        });

        big_image_btn.onClick.AddListener(() =>
        {
            little_image_btn.gameObject.SetActive(true);
            big_image_btn.gameObject.SetActive(false);
        });
    }

    private void ListenAllButton()
    {
        back_Btn.onClick.AddListener(()=>{

            goback();
        });
    }

    /// <summary>
    /// With _getinterfaceback false, only the selections and isInit are reset and the screen does
    /// not change; clearing isInit lets the next Init load a store again.
    /// </summary>
    public void goback(bool _getinterfaceback = true)
    {
        if (_getinterfaceback)
        {
            UIManager.Instance.getInterfaceBack(MainUI.instance.Store_Detail_UI);
        }

        if (SelectedCellManager.instance != null)
        {
            Debug.Log("StoreDetailControl reset Data!!!");

            SelectedCellManager.instance.HideComboBox();
            SelectedCellManager.resetSelectedProductData();
            SelectedCellManager.resetSelectedPictureData();
        }

        MainUI.instance.wrong_code_image.SetActive(false);
		isInit = false;
    }	
    
    public void Reset()
    {
        if (_data != null)
        {
            Debug.Log("Reset StoreDetailControl!!!");

            _data.Clear();
            scroller.ReloadData();
        }
    }

    //从服务器获取数据
    public IEnumerator LoadData(string _brandid ,int _from,int _to)
    {
        index_start= _from;
        index_end = _to;

        brandid = _brandid;

        // The query is built by concatenation: brandid 7, from 1 and to 10 give
        // "brandid=7&from=1&to=10" after the base URL.
        string http_url = StaticFunctionList.GetBrandProductList_url() + "brandid=" + _brandid + "&from=" + _from.ToString() + "&to=" + _to.ToString();

        Debug.Log("brand _id" + http_url);
        WWW www = new WWW(http_url);
        yield return www;
        if (www.error == null)
        {
            Debug.Log("www.text==StoreDetailControl=" + www.text);
            string infoStr = www.text.Trim();
            
            // A trimmed body of exactly "null" leaves _data untouched and shows wrong_code_image.
            if (infoStr == "null")
            {//表明没找到
                MainUI.instance.wrong_code_image.SetActive(true);
                index_end = _data.Count;
            }
            else {
                yield return StartCoroutine(JsonParse.GetProductParaFromJsonStr(_data,infoStr,scroller));
                index_end = _data.Count;
            }
        }
        else {
            Reset();
            // Nothing was loaded, so the next page starts again from the first item.
            index_end = _data.Count;
            //用户提示框显示网络连接错误
            Debug.Log("www.error===" + www.error);
            string message = "网络连接错误！";
            StartCoroutine(MainUI.instance.SetObjFalse(MainUI.instance.Wrong_code_news, MainUI.instance.Wrong_code_newsText, message, 1.0f));
        }

        www.Dispose();
        currentDownloadState = DownloadState.NotStart;
    }
   

    public void OnBeginDrag(PointerEventData eventData)
    {
        Debug.Log("On Value Drag!!!");
        // Every drag start requests the next page; OnValueChange2 ignores the request while a load
        // is running.
        OnValueChange2();

        prePointPos = eventData.position;
        Debug.Log("Begin Drag Pos: " + prePointPos.ToString());
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        Debug.Log("end pos: " + eventData.position.ToString()+" , note no more product is "+ note_no_more_product);

        // Only an upward drag (end y above start y) after the end was reached shows the prompt,
        // and the flag is then cleared so the prompt shows once.
        if (eventData.position.y > prePointPos.y && note_no_more_product)
        {
            //显示没有更多商品了
            string message = "已经没有更多数据了！";
            StartCoroutine(MainUI.instance.SetObjFalse(MainUI.instance.Wrong_code_news, MainUI.instance.Wrong_code_newsText, message, 0.5f));
            note_no_more_product = false;
        }
    }

    public void OnValueChange2()
    {
        // Repeated drags during a load return here; the running loader sets the state back to
        // NotStart only when it finishes.
        if (currentDownloadState == DownloadState.Downloading)
        {//如果正在下载后 的直接返回
            Debug.Log("currentDownloadState is downloading");
            return;
        }
        currentDownloadState = DownloadState.Downloading;

        Debug.Log("data.Count:" + _data.Count + ", index_end = " + index_end);

        // Example: index_end 10 and step_num 8 give AutoSearch(18), which requests items 11 to 18.
        StartCoroutine(AutoSearch(index_end + step_num));
    }

    //自动加载更多数据------   
    public IEnumerator AutoSearch(int _index)
    {
        // The new range starts right after the last item counted; if a reply brings the list from
        // 10 to only 15 items, index_end becomes 15 and the next page starts at 16.
        index_start = index_end + 1;
        index_end = _index;
        string _url = StaticFunctionList.GetBrandProductList_url() + "brandid=" + brandid + "&from=" + index_start.ToString() + "&to=" + index_end.ToString();

        Debug.Log("StoreDestailControl AutoSearch URL: "+_url);

        WWW www = new WWW(_url);
        yield return www;

        if (www.error == null)
        {
            Debug.Log("www.text: " + www.text);

            string infoStr = www.text.Trim();
            if (infoStr == "null")
            { //尾部查询为空则不查询
              //如果List的个数为0 那么禁止滑动，显示提示框
                Debug.Log("www.text:1111111111 " + www.text);

                // With nothing loaded yet, the list is cleared and wrong_code_image is shown; with
                // items already present, only the end check below runs.
                if (_data.Count == 0)
                {
                    MainUI.instance.wrong_code_image.SetActive(true);
                    Reset();
                }
                else {
                    index_end = _data.Count;
                    Debug.Log("scroller.EndDataIndex: " + scroller.EndDataIndex + " , index_end : " + index_end);
                    // Marks the end as reached only when the last loaded item falls within the
                    // scroller's shown data range.
                    if (index_end <= scroller.EndDataIndex + 1)
                    {
                        note_no_more_product = true;
                    }
                }
                index_end = _data.Count;
            }
            else
            {
                yield return StartCoroutine(JsonParse.GetProductParaFromJsonStr(_data, infoStr, scroller,true));
                index_end = _data.Count;
            }
        }
        else
        {
            // A failed page rewinds index_end, so the next drag asks for the same range again.
            index_end = index_start - 1;
            Debug.Log("www.error: " + www.error);
            string message = "网络连接错误！";
            StartCoroutine(MainUI.instance.SetObjFalse(MainUI.instance.Wrong_code_news, MainUI.instance.Wrong_code_newsText, message, 1.0f));
        }

        www.Dispose();
        currentDownloadState = DownloadState.NotStart;
    }

    public void Init(StorePara _para,Image _storeImage)
    {
		// Returns at once until goback clears isInit, so showing the screen again keeps the
		// current list and header.
		if (isInit) 
		{
			return;
		}

		isInit = true;
        
        storeName.text = _para.sellerName;
        StoreDescribe.text = _para.seller_describe;
        storeDescribe_big.text = _para.seller_describe;
        storePhone_text.text= CallPhoneFunction.instance.getPhone(_para.store_phone,storePhoneBtn);
        brandid = _para.sellerId;

        //storeImage 根据存储的位置下载
        if (_storeImage == null)
        {
            // Without a ready image, the sprite is blanked and the banner is fetched from
            // _para.storeBanner; otherwise the given image's sprite is reused.
            storeImage.sprite = null;
            StartCoroutine(loadBannerImage(_para.storeBanner));
        }
        else {
            storeImage.sprite = _storeImage.sprite;
        }
  
        Debug.Log("Init and _para.sellerId: " + _para.sellerId);
           
        _data.Clear();
        scroller.ReloadData();
        // Marked as downloading before the first page starts, so a drag during that load does not
        // also start AutoSearch.
        currentDownloadState = DownloadState.Downloading;
        StartCoroutine(LoadData(brandid, 1, 10));
    }

    //加载logo
    IEnumerator loadBannerImage(string _banner_url)
    {
        bool isTimeOut = false;
        //如果 三秒不动那么就关闭
        float timer = 0f;

        WWW www_image = new WWW(_banner_url);
		
		// Polls every spanTime seconds and adds spanTime to timer, so the timeout counts steps
		// rather than measured time; once timer exceeds overTime, the request is disposed and
		// polling stops.
		while (!www_image.isDone)
        {//这时候文件还在下载

            if (timer > StaticFunctionList.overTime)
            {
                www_image.Dispose();
                break;
            }
            timer += StaticFunctionList.spanTime;

            yield return new WaitForSeconds(StaticFunctionList.spanTime);
        }
        //这时候文件要不是下载完了 要不是超时了
        if (www_image.error != null)
        {
            www_image.Dispose();
            storeImage.sprite = Resources.Load<Sprite>("shibai");
            storeImage.sprite = Resources.Load<Sprite>("shibai");
            isTimeOut = true;
        }
        if (isTimeOut == false && www_image.isDone)
        {
            Texture2D texture = www_image.texture;

            storeImage.type = Image.Type.Simple;
            // The sprite covers the whole texture, with its pivot at the bottom-left corner.
            storeImage.sprite = Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height), new Vector2(0f, 0f));
            www_image.Dispose();
        }
        yield return null;
    }


    #region enhacedScroller Protocals
    //商品数量
    public int GetNumberOfCells(EnhancedScroller scroller)
    {
        return _data.Count;
    }

    //计算商品的高度
    public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
    {
        // Every cell gets the same fixed height of 260, whether it holds a product or a picture.
        return 260f;
    }

    //生成商品具体的style或者picture
    public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
    {
        CellView cellView;

        // PictureData entries use the picture prefab; every other entry is read as ProductData,
        // and the object name carries the item's name.
        if (_data[dataIndex] is PictureData)
        {
            cellView = scroller.GetCellView(pictureCellViewPrefab) as CellPictureSearch;
            cellView.name  = "[Picture] " + (_data[dataIndex] as PictureData).para.pictureName;
        }
        else
        {
            cellView = scroller.GetCellView(productCellViewPrefab) as CellProductSearch;
            cellView.name = "[Product] " + (_data[dataIndex] as ProductData).para.product_name;
        }

        cellView.gameObject.SetActive(true);
        cellView.SetData(_data[dataIndex]);

        //返回确定的cell
        return cellView;
    }
    #endregion
}
