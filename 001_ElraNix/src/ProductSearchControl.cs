/*
 * Runs a keyword product search against the server and pages the results into an EnhancedScroller.
 * LoadData clears the list and fetches the first range; a drag calls OnValueChange2, which starts
 * AutoSearch for the next step_num rows once the visible end gets close to the loaded count. Both
 * coroutines set currentDownloadState to Downloading while their request is out and back to
 * NotStart afterwards, so drags start no new page meanwhile. The scroller reads _data through the
 * delegate methods and picks a picture or product cell for each item. A literal "null" reply means
 * no rows: an empty list shows the no-result image, otherwise note_no_more_product lets OnEndDrag
 * show a message.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using EnhancedUI.EnhancedScroller;
using EnhancedScrollerDemos.MultipleCellTypesDemo;
using UnityEngine.UI;
using Vuforia;
using PelteVio;
using UnityEngine.EventSystems;

public class ProductSearchControl : MonoBehaviour, IEnhancedScrollerDelegate, IBeginDragHandler, IEndDragHandler
{
    /// <summary>
    /// Set in Start; SearchManger reaches this object through it and checks it for null first.
    /// </summary>
    public static ProductSearchControl instance;
    public List<Data> _data;
    public EnhancedScroller scroller;
    public EnhancedScrollerCellView productCellViewPrefab;
    public EnhancedScrollerCellView pictureCellViewPrefab;
    public Transform ScrollView_Search;
    public RectTransform _content;
    public int cellSize;                    //单元高度
    public int cellPadiding;                //滚动区域内边距
    /// <summary>
    /// Shared by LoadData, AutoSearch, OnBeginDrag and OnValueChange2. OnDisable resets it so a
    /// request that never finishes does not block paging later.
    /// </summary>
    DownloadState currentDownloadState = DownloadState.NotStart;        //滚动状态
    private string type;
    private string keyword;
    private int current_index;
    /// <summary>
    /// index_start and index_end form the 1-based from/to range in the query; after a parse
    /// index_end holds the number of rows loaded, so the next page starts at index_end + 1.
    /// </summary>
    private int index_start = 0;
    private int index_end = 0;
    private int step_num = 10;
    /// <summary>
    /// Set by AutoSearch when the server has no more rows and every held row is already on screen;
    /// cleared at the end of every drag.
    /// </summary>
    bool note_no_more_product = false;

    private Vector2 prePointPos;

    void OnDisable()
    {
        currentDownloadState = DownloadState.NotStart;
        MainUI.instance.wrong_code_image.SetActive(false);
    }
    void Start()
    {
        instance = this;
        // OnEnable can run before Start on first activation, which is why it checks _data for
        // null.
        _data = new List<Data>();
        print("111111");
        scroller.Delegate = this;
        Debug.Log("#############################################product search controls scroller.Velocity: "+scroller.Velocity);
    }
    /// <summary>
    /// Leaves index_start and index_end unchanged; only the list and the scroller's cells are
    /// cleared.
    /// </summary>
    public void Reset()
    {
        print("222222");
        _data.Clear();
        scroller.ReloadData();
    }

    /// <summary>
    /// When returning with results already loaded, the visible cells are refreshed from _data
    /// without a full reload.
    /// </summary>
    void OnEnable()
    {
        if (_data != null)
        {
            if (_data.Count != 0)
            {
                scroller.RefreshActiveCellViews();
            }
        }
    }

    //加载数据
    public IEnumerator LoadData(string _type, string _keyword, int _x, int _y)
    {
        currentDownloadState = DownloadState.Downloading;

        index_start = _x;
        index_end = _y;

        // Old results are cleared before the request, so the list stays empty while waiting.
        _data.Clear();
        scroller.ReloadData();

        keyword = _keyword;
        type = _type;
        string encodekey = System.Web.HttpUtility.UrlEncode(_keyword);              //获取keyword的urlencode编码
        // For example, LoadData("product", "tea", 1, 10) ends the URL with
        // type=product&keyword=tea&from=1&to=10.
        string info_url = StaticFunctionList.GetSearch_url() + "type=" + _type + "&keyword=" + encodekey + "&from=" + _x + "&to=" + _y;
        Debug.Log("关键词搜索=" + info_url);
        WWW www = new WWW(info_url);
        yield return www;

        if (www.error != null)
        {
            Reset();
            print("error");
            string message = "网络连接错误！";
            StartCoroutine(MainUI.instance.SetObjFalse(MainUI.instance.Wrong_code_news, MainUI.instance.Wrong_code_newsText, message, 1.0f));
        }
        else
        {
            Debug.Log("www.text: " + www.text);
            string infoStr = www.text.Trim();
            // The server sends the text null when nothing matches.
            if (infoStr == "null")
            {
                MainUI.instance.wrong_code_image.SetActive(true);
                Reset();
            }
            else
            {
                // The parser appends to _data. The false flag here and the true flag in AutoSearch
                // are the only difference between parsing the first page and parsing later pages.
                yield return StartCoroutine(JsonParse.GetProductParaFromJsonStr(_data, infoStr, scroller, false));
                // If 7 rows came back, index_end becomes 7 and the next page asks from 8.
                index_end = _data.Count;
            }
        }

        www.Dispose();
        // Reached on every path, errors included, so the download guard is always released.
        currentDownloadState = DownloadState.NotStart;
    }

    //商品搜索的处理
    public void OnBeginDrag(PointerEventData eventData)
    {
        // A drag during a request starts no page, but the start position is still recorded for
        // OnEndDrag.
        if (currentDownloadState != DownloadState.Downloading)
        {

            OnValueChange2();
        }

        prePointPos = eventData.position;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        // Screen y grows upward, so this is a drag that moved up.
        if ((eventData.position.y > prePointPos.y) && note_no_more_product)
        {
            string message = "已经没有更多数据了！";
            StartCoroutine(MainUI.instance.SetObjFalse(MainUI.instance.Wrong_code_news, MainUI.instance.Wrong_code_newsText, message, 0.5f));
        }

        note_no_more_product = false;
    }


    #region Product 滚动加载数据处理

    //自动加载数据
    public void OnValueChange2()
    {

        if (currentDownloadState == DownloadState.Downloading)
        {
            return;
        }
        if (keyword == null || keyword.Trim() == "")
        {
            return;
        }
        // For example, EndDataIndex 5 with 10 rows gives 15 > 10 and loads more; with 30 rows
        // nothing is loaded.
        if (scroller.EndDataIndex + step_num > _data.Count)
        {
            // Set before the coroutine starts, so a second drag right after is turned away.
            currentDownloadState = DownloadState.Downloading;

            
            // With index_end 10 this requests rows 11 to 20.
            StartCoroutine(AutoSearch(index_end + step_num));
        }
    }

    public IEnumerator AutoSearch(int _index)
    {
        

        index_start = index_end + 1;
        index_end = _index;

        string encodekey = System.Web.HttpUtility.UrlEncode(keyword);              //获取keyword的urlencode编码

        string info_url = StaticFunctionList.GetSearch_url() + "type=" + type + "&keyword=" + encodekey + "&from=" + index_start + "&to=" + index_end;
        Debug.Log("Auto Search URL: " + info_url);
        Debug.Log("#################################Auto Search : index_start: "+index_start+" , index_end: "+index_end);
        WWW www = new WWW(info_url);
        yield return www;

        if (www.error != null)
        {
            Debug.Log("www.error: " + www.error);
            string message = "网络连接错误！";
            StartCoroutine(MainUI.instance.SetObjFalse(MainUI.instance.Wrong_code_news, MainUI.instance.Wrong_code_newsText, message, 1.0f));
        }
        else {
            Debug.Log("www.text: " + www.text);
            string infoStr = www.text.Trim();
            if (infoStr == "null")
            {
                // With no new rows, index_end falls back to the held count, so the next drag asks
                // for the same range again.
                index_end = _data.Count;

                Debug.Log("ProductSearchControl : www.text: " + www.text);
                if (_data.Count == 0)
                {
                    MainUI.instance.wrong_code_image.SetActive(true);
                    Reset();
                }
                else
                {
                    Debug.Log("scroller.EndDataIndex: "+scroller.EndDataIndex+" , index_end : "+index_end);
                    // For example, 12 rows with EndDataIndex 11 gives 12 <= 12, so the last row is
                    // visible.
                    if (index_end <= scroller.EndDataIndex + 1)
                    {//滑动数据超过所有数据
                        note_no_more_product = true;
                    }
                }
            }
            else
            {
                yield return StartCoroutine(JsonParse.GetProductParaFromJsonStr(_data, infoStr, scroller, true));
                index_end = _data.Count;
            }
        }

        www.Dispose();
        currentDownloadState = DownloadState.NotStart;
    }
    #endregion

    //根据数据数量设置滚动view个数
    public int GetNumberOfCells(EnhancedScroller scroller)
    {
        return _data.Count;
    }

    //返回滚动的高度    
    public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
    {
        // Every row gets the same fixed height, whatever dataIndex is.
        return 298;
    }

    //加载对应的滚动view
    public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
    {
        CellView cellView;
        // Any item that is not PictureData is cast to ProductData.
        if (_data[dataIndex] is PictureData)
        {
            cellView = scroller.GetCellView(pictureCellViewPrefab) as CellPictureSearch;
            cellView.name = "[Picture] " + ((PictureData)_data[dataIndex]).para.pictureName;

        }
        else
        {
            cellView = scroller.GetCellView(productCellViewPrefab) as CellProductSearch;
            cellView.name = "[Product] " + ((ProductData)_data[dataIndex]).para.product_name;
        }

        // The scroller returns pooled views, so every view is filled again with its item each time
        // it is used.
        cellView.SetData(_data[dataIndex]);
        return cellView;
    }
}
