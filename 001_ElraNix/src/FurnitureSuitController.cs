/*
 * Fills an EnhancedScroller list whose first two rows are fixed (a hot-banner row and a
 * middle-button row) and whose remaining rows are items fetched from a URL in "from"/"to" ranges.
 * Start builds the two fixed rows and loads the first range. Each drag start calls OnValueChange2,
 * which fetches the next range through AutoSearch when the scroller's last shown index nears the
 * end of the loaded data. Parsed items are appended to the shared _data list, and index_end is
 * then set to _data.Count - 2, the number of non-fixed rows. currentDownloadState is set to
 * Downloading before each request and back to NotStart afterwards, so only one range is requested
 * at a time.
 */
using System.Collections;
using System.Collections.Generic;
using EnhancedScrollerDemos.MultipleCellTypesDemo;
using EnhancedUI.EnhancedScroller;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class FurnitureSuitController : MonoBehaviour, IEnhancedScrollerDelegate, IBeginDragHandler, IEndDragHandler
{


    /// <summary>
    /// Set in Awake so staticUpdateData can reach the live controller.
    /// </summary>
    public static FurnitureSuitController instance;

    /// <summary>
    /// Rows shown by the scroller, in order; indexes 0 and 1 hold the fixed banner and button rows
    /// once the list is built.
    /// </summary>
    private List<Data> _data;

    public EnhancedScroller scroller;

    public EnhancedScrollerCellView furnitureSuitPrefab;
    public EnhancedScrollerCellView pictureCellViewPrefab;
    public EnhancedScrollerCellView productCellViewPrefab;
    //热门标签广告预制体
    public EnhancedScrollerCellView ScroHotbannerPrefab;
    //更多瞄家居按钮预制体
    public EnhancedScrollerCellView MiddleBtnPrefab;
    public RectTransform _content;

    public int cellSize;

    public int cellPadiding;

    /// <summary>
    /// Inclusive range asked for on the first load and after a network-error refresh.
    /// </summary>
    public int first_time_load_from_x = 1;
    public int first_time_load_from_y = 11;
    //请求数据库开始index
    private int index_start = 0;
    private int current_index;
    [SerializeField]
    private int index_end;
    public DownloadState currentDownloadState = DownloadState.NotStart;
    private Vector2 prePointPos;
    /// <summary>
    /// How many rows ahead of the last shown row trigger the next request, and how many indexes
    /// each automatic request asks for.
    /// </summary>
    public int step_num = 8;
    /// <summary>
    /// Set by AutoSearch when the server has no more rows; OnEndDrag shows the message once and
    /// then clears it.
    /// </summary>
    private bool note_no_more_product = false;

    // Use this for initialization
    private void Awake()
    {
        instance = this;
    }
    void Start()
    {

        Debug.Log("FurnitureSuitController gameobject name : " + gameObject.name);
        StartCoroutine(initFurnitureSuitController());
    }

    IEnumerator initFurnitureSuitController()
    {

        _data = new List<Data>();
        scroller.Delegate = this;
        _data.Add(new ScrHotBannerData());
        _data.Add(new MiddleBtnBgData());
        currentDownloadState = DownloadState.Downloading;
        // Downloading is set first so a drag during this load cannot start a second request.
        yield return StartCoroutine(LoadData(first_time_load_from_x, first_time_load_from_y));
    }

    private void OnDisable()
    {
        Debug.Log("On Disable FurnitureSuitController!!!");
        // Resetting here lets a drag request data again after the object is re-enabled, even if a
        // coroutine was cut off before it reset the state.
        currentDownloadState = DownloadState.NotStart;

    }
    public void NetErrorRefresh()
    {
        // The banner row is built with the true flag here, unlike the plain one in Start.
        _data = new List<Data>();
        scroller.Delegate = this;
        HotBannerViewScrollerControl.instance.NetErrorBannerRefresh();
        _data.Add(new ScrHotBannerData(true));
        _data.Add(new MiddleBtnBgData());
        // Redraws the list with only the two fixed rows before the first range is requested again.
        scroller.RefreshAllDataActiveViews();
        Debug.Log("NetErrorRefresh!!!");
        StartCoroutine(LoadData(first_time_load_from_x, first_time_load_from_y));
    }
    public IEnumerator LoadData(int _x, int _y)
    {
        index_start = _x;
        index_end = _y;
        string url = StaticFunctionList.Getfunituresuit_url() + "from=" + _x + "&to=" + _y;
        Debug.Log("miaozaimai loadData: " + url);

        WWW www = new WWW(url);
        yield return www;
        if (www.error != null)
        {
            // On failure the scroller is still reloaded, so at least the two fixed rows are shown.
            scroller.ReloadData();
            Debug.Log("miaozaimai www.error====" + www.error);
        }
        else
        {
            Debug.Log("miaozaimai 瞄家具www.text: " + www.text);
            string tmpResult = www.text.Trim();
            if (tmpResult == "null")
            {
                MainUI.instance.wrong_code_image.SetActive(true);
            }
            else
            {

                yield return StartCoroutine(JsonParse.GetFurnitureSuitDataFromUrl(_data, tmpResult, scroller, false));
                //更新索引
                index_end = _data.Count - 2;
            }
        }
        www.Dispose();
        // Runs on every path, including errors and an empty "null" reply, so loading can start
        // again.
        currentDownloadState = DownloadState.NotStart;

    }
    /// <summary>
    /// A static entry so other screens can push a new like count without a reference; it only logs
    /// if no controller exists.
    /// </summary>
    public static void staticUpdateData(string _id, int _like_num)
    {
        if (instance != null)
        {
            instance.updateData(_id, _like_num);
        }
        else
        {
            Debug.Log("FurnitureSuitController is null!");
        }
    }
    void updateData(string _id, int _like_num)
    {
        Debug.Log("updateData, _id " + _id);
        int n = _data.Count;
        // Every matching row is updated, so duplicate ids all get the new count; ids present as
        // both product and picture would both change.
        for (int i = 0; i < n; i++)
        {
            if (_data[i] is ProductData)
            {
                Debug.Log("_data[i] as ProductData).para.product_id" + (_data[i] as ProductData).para.product_id);
                if ((_data[i] as ProductData).para.product_id.Equals(_id))
                {
                    (_data[i] as ProductData).para.likeNum = _like_num;
                    Debug.Log("_like_num is " + _like_num);
                }

            }
            else if (_data[i] is PictureData)
            {
                if ((_data[i] as PictureData).para.pictureId.Equals(_id))
                {
                    (_data[i] as PictureData).para.favorite = _like_num;
                }
            }
        }
        // Only the cell views on screen are redrawn; rows off screen read the new values when they
        // are shown again.
        scroller.RefreshActiveCellViews();
    }
    public void OnBeginDrag(PointerEventData eventData)
    {
        Debug.Log("begin pos: " + eventData.position.ToString());
        Debug.Log("On Value Drag!!!");
        // Loading is checked at drag start, not on every scroll change.
        OnValueChange2();
        prePointPos = eventData.position;
        Debug.Log("Begin Drag Pos: " + prePointPos.ToString());
    }
    public void OnEndDrag(PointerEventData eventData)
    {
        Debug.Log("end pos: " + eventData.position.ToString() + " , note no more product is " + note_no_more_product);
        // Screen y grows upward, so this shows the end-of-list message only when the drag ended
        // higher than it began.
        if (eventData.position.y > prePointPos.y && note_no_more_product)
        {
            StartCoroutine(MainUI.instance.SetObjFalse(MainUI.instance.Wrong_code_news, MainUI.instance.Wrong_code_newsText, "已经没有更多数据了！", 0.5f));
        }
        note_no_more_product = false;
    }
    public void OnValueChange2()
    {
        if (currentDownloadState == DownloadState.Downloading)
        {
            Debug.Log("currentDownloadState is downloading");
            return;
        }
        if (_data == null)
        {
            Debug.Log("_data in StoreSearchControl is null!");
            return;
        }
        // Example: EndDataIndex 6, step_num 8, _data.Count 12, index_end 10: 14 exceeds both 12
        // and 10, so AutoSearch(18) runs.
        if (scroller.EndDataIndex + step_num > _data.Count && (scroller.EndDataIndex + step_num > index_end))
        {
            currentDownloadState = DownloadState.Downloading;
            StartCoroutine(AutoSearch(index_end + step_num));
        }
    }
    public IEnumerator AutoSearch(int _index)
    {
        // The next range starts just after the last one; with index_end 10 and argument 18 it asks
        // for 11 to 18.
        index_start = index_end + 1;
        index_end = _index;
        string url = StaticFunctionList.Getfunituresuit_url() + "from=" + index_start + "&to=" + index_end;
        Debug.Log("开始自动搜索from" + index_start + "to" + index_end + "url" + url);

        WWW www = new WWW(url);
        yield return www;
        if (www.error != null)
        {
            Debug.Log("www.error: " + www.error);
            StartCoroutine(MainUI.instance.SetObjFalse(MainUI.instance.Wrong_code_news, MainUI.instance.Wrong_code_newsText, "网络连接错误！", 1.0f));
        }
        else
        {
            string tmpResult = www.text.Trim();
            if (tmpResult == "null")
            {
                Debug.Log("www.text:1111111111 " + www.text);
                // A count of 2 means only the fixed rows exist, so nothing at all was loaded.
                if (_data.Count == 2)
                {
                    MainUI.instance.wrong_code_image.SetActive(true);
                }
                else
                {
                    // Puts index_end back to what is loaded, so a later drag can ask for the same
                    // range again.
                    index_end = _data.Count - 2;
                    Debug.Log("scroller.EndDataIndex: " + scroller.EndDataIndex + " , index_end : " + index_end);
                    // The flag is raised only when the last shown row is past index_end.
                    if (index_end <= scroller.EndDataIndex - 1)
                    {
                        note_no_more_product = true;
                    }

                }
            }
            else
            {
                Debug.Log("start de parse json!");

                // The same parser as the first load, called with true instead of false.
                yield return StartCoroutine(JsonParse.GetFurnitureSuitDataFromUrl(_data, tmpResult, scroller, true));
                //更新索引
                index_end = _data.Count - 2;
                Debug.Log("index_end is " + index_end);
            }
        }
        www.Dispose();
        currentDownloadState = DownloadState.NotStart;

    }
    public int GetNumberOfCells(EnhancedScroller scroller)
    {
        return _data.Count;
    }
    /// <summary>
    /// Heights: 420 for furniture-suit rows, 103 for the button row, 487 for the banner row and 260
    /// for all others, such as pictures and products.
    /// </summary>
    public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
    {
        if (_data[dataIndex] is FurnitureSuitData)
        {
            return 420;
        }
        else if (_data[dataIndex] is MiddleBtnBgData)
        {
            return 103;
        }
        else if (_data[dataIndex] is ScrHotBannerData)
        {

            return 487;
        }
        else
        {
            return 260;
        }

    }
    /// <summary>
    /// Picks the prefab by the row's data type, and any row type not listed gets the furniture-suit
    /// prefab.
    /// </summary>
    public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
    {
        CellView cellView;
        if (_data[dataIndex] is PictureData)
        {
            cellView = scroller.GetCellView(pictureCellViewPrefab) as CellPictureSearch;
            CellPictureSearch cell = (CellPictureSearch)cellView;
            // The select button is hidden on these shared picture and product cells.
            cell.seSelectBtn.gameObject.SetActive(false);
            cellView.name = "[Picture] " + (_data[dataIndex] as PictureData).para.pictureName;

        }
        else if (_data[dataIndex] is ProductData)
        {
            cellView = scroller.GetCellView(productCellViewPrefab) as CellProductSearch;
            CellProductSearch cell = (CellProductSearch)cellView;
            cell.seSelectBtn.gameObject.SetActive(false);
            cellView.name = "[Product] " + (_data[dataIndex] as ProductData).para.product_name;
        }
        else if (_data[dataIndex] is MiddleBtnBgData)
        {
            cellView = scroller.GetCellView(MiddleBtnPrefab) as MiddleBtnBg;
        }
        else if (_data[dataIndex] is ScrHotBannerData)
        {
            cellView = scroller.GetCellView(ScroHotbannerPrefab) as ScrHotBannerBg;
        }
        else
            cellView = scroller.GetCellView(furnitureSuitPrefab) as CellFurnitureSuit;

        // Every branch ends here, so each recycled view is given its row's data.
        cellView.SetData(_data[dataIndex]);

        return cellView;
    }

}
