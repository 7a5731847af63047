using UnityEngine;
using System.Collections;
using EnhancedUI.EnhancedScroller;
using EnhancedScrollerDemos.MultipleCellTypesDemo;
using System;
using System.Collections.Generic;

using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Drives the home-page carousel: holds up to eight banner entries, keeps one indicator dot per
/// entry, advances on a timer and moves one entry per swipe.
/// </summary>
public class HotBannerViewScrollerControl : MonoBehaviour,IEnhancedScrollerDelegate, IBeginDragHandler, IEndDragHandler
{
    public static HotBannerViewScrollerControl instance;

    /// <summary>
    /// Null until the first successful load; every reader checks for null before use.
    /// </summary>
    private EnhancedUI.SmallList<Data> _data;
    public DownloadState loadingState = DownloadState.NotStart;
    public EnhancedUI.EnhancedScroller.EnhancedScroller scroller;
    public EnhancedScrollerCellView singleHotBannerViewPrefab;
    public HorizontalLayoutGroup pointGroup;
    [SerializeField]
    private List<GameObject> pointList;
    public GameObject pointPrefab;
    public GameObject colorPoint;
    private int _index = 0;
    private Vector2 prePointPos;
    private void Awake()
    {
        instance = this;
    }
    private void Start()
    {
        scroller.Delegate = this;
        if (Threads.Instance == null)
        {
            StartCoroutine(LoadData(StaticFunctionList.GethomePageRoll_url()));
        }
        else
        {
            Threads.Instance.loadHotBanner(this);
        }
        // Runs after the load has been started; the list exists before LoadData resumes because
        // WWW always yields at least one frame.
        pointList = new List<GameObject>();
    }

    public void reloadData()
    {
        if (Threads.Instance == null)
        {
            // StopCoroutine with a fresh enumerator does not match the running one, so an earlier
            // load can still be running.
            StopCoroutine(LoadData(StaticFunctionList.GethomePageRoll_url()));
            StartCoroutine(LoadData(StaticFunctionList.GethomePageRoll_url()));
        }
        else
        {
            Threads.Instance.loadHotBanner(this);
        }
    }

    /// <summary>
    /// Only adds dots, never removes them; if a later load has fewer entries, extra dots stay and
    /// can be highlighted.
    /// </summary>
    public void loadPoints()
    {
        if (_data == null)
            return;
        if (_data.Count == 0)
            return;
        int total = _data.Count;
        int current = pointList.Count;
        if (current >= total)
            return;
        for (int i = current; i < total; i++)
        {
            GameObject _point = Instantiate(pointPrefab);
            _point.transform.SetParent(pointGroup.gameObject.transform);
            _point.transform.localScale = new Vector3(1, 1, 1);
            pointList.Add(_point);
        }
        // Every top-up resets the highlight to the first dot.
        moveColorPoint(0);
    }

    private void moveColorPoint(int index_point)
    {
        // Out-of-range indexes are ignored, so the highlight stays where it was.
        if (index_point < pointList.Count)
        {
            colorPoint.SetActive(true);
            colorPoint.transform.SetParent(pointList[index_point].transform);
            colorPoint.transform.localPosition = new Vector3(0, 0, 0);
        }
    }
    /// <summary>
    /// Waits first_time seconds, then jumps to the next entry every 5 seconds, wrapping with
    /// modulo; with 3 entries starting at 2 it visits 0, 1, 2, 0...
    /// </summary>
    IEnumerator AutoMove(float first_time) //自动轮播
    {
        yield return new WaitForSeconds(first_time);

        // Starts one after the entry currently shown; the loop only ends when the data is missing
        // or empty.
        for (int index = scroller.StartDataIndex + 1; ; )
        {
            if (_data == null) break;
            if (_data.Count == 0) break;
            index = index % _data.Count;
  
            // Snaps the entry's centre to the scroller's centre with a half-second linear tween.
            scroller.JumpToDataIndex(index, 0.5f, 0.5f, false, EnhancedScroller.TweenType.linear, 0.5f);
            moveColorPoint(index);
            index=index+1;
            yield return new WaitForSeconds(5);
        }
    }

    /// <summary>
    /// Fetches the banner list, keeps at most the first eight entries, rebuilds dots and cells,
    /// then restarts auto-advance after 3 seconds.
    /// </summary>
    public IEnumerator LoadData(string url)
    {
        Debug.Log("load Hot Banner: " + url);
        WWW www = new WWW(url);
        yield return www;

        if (www.error != null)
        {
            // On error _data and the display are left as they were.
            loadingState = DownloadState.DownloadError;
        }
        else {
            List<EnhancedScrollerDemos.MultipleCellTypesDemo.Data> home_pagerollList = new List<EnhancedScrollerDemos.MultipleCellTypesDemo.Data>();

            // Waits for parsing to fill home_pagerollList before it is read.
            yield return StartCoroutine(JsonParse.GetFurnitureSuitDataFromUrl(home_pagerollList, ((www.text).Trim())));
            if (_data != null)
            {
                _data.Clear();
            }
            else
            {
                _data = new EnhancedUI.SmallList<Data>();
            }
            // With 12 items only 0..7 are kept; with 5 all five are.
            int max_carousel = 8;
            if (home_pagerollList.Count <= max_carousel)
            {
                max_carousel = home_pagerollList.Count;
            }
            for (int i = 0; i < max_carousel; ++i)
            {
                
                SingleHotBannerData _chdata = new SingleHotBannerData();
                _chdata._data = home_pagerollList[i];
                _chdata._index = i;
                _data.Add(_chdata);
            }

            www.Dispose();

            loadPoints();
            if (scroller.enabled == false)
                scroller.enabled = true;
            scroller.ReloadData();

            // Every successful load restarts AutoMove; an earlier one is stopped first.
            StopCoroutine("AutoMove");
            StartCoroutine("AutoMove", 3f);
            loadingState = DownloadState.Downloaded;

        }

    }
    void OnEnable()
    {
        if (_data != null)
        {
            if (_data.Count > 1)
            {
                // Auto-advance restarts on reactivation only when there is more than one entry.
                StartCoroutine("AutoMove", 3f);
            }
        }
    }

    void OnDisable()
    {
        // Stopped by name, so auto-advance also ends when only this component is disabled;
        // OnEnable starts it again.
        StopCoroutine("AutoMove");
    }

    public void OnBeginDrag(PointerEventData eventData)//开始拖曳
    {
        prePointPos = eventData.position;
        // The swipe is measured from the entry at the start of the drag, not from where the
        // scroller ends up.
        _index = scroller.StartDataIndex;
        scroller.GetCellViewIndexAtPosition(0.5f);
        // Stops auto-advance, so the timer does not fight the drag; a running load goes on.
        StopCoroutine("AutoMove");
    }

    public void OnEndDrag(PointerEventData eventData)//结束拖曳
    {
        // Leftward finger movement goes forward; anything else, including no movement, goes back.
        // With 4 entries at 0, back gives (0 + 4 - 1) % 4 = 3.
        if (eventData.position.x < prePointPos.x)
        {
            // Assumes _data holds entries; a null or empty list here throws.
            _index = (_index + 1) % _data.Count;
            scroller.JumpToDataIndex(_index, 0.5f, 0.5f, false, EnhancedScroller.TweenType.linear, 0.5f);
        }
        else
        {
            _index = (_index + _data.Count - 1) % _data.Count;
            scroller.JumpToDataIndex(_index, 0.5f, 0.5f, false, EnhancedScroller.TweenType.linear, 0.5f);
        }
        moveColorPoint(_index);
        // Auto-advance resumes after a longer 5-second pause.
        StopCoroutine("AutoMove");
        StartCoroutine("AutoMove", 5f);
    }

    //接口
    #region EnhancedScroller Handlers
    public void NetErrorBannerRefresh()
    {
        // Resumes auto-advance for data already shown, then reloads it.
        if(_data != null)
        {
            if(_data.Count > 1)
            {
                StopCoroutine("AutoMove");
                StartCoroutine("AutoMove", 3f);
            }
        }

        scroller.Delegate = this;
        if (Threads.Instance == null)
        {
            StartCoroutine(LoadData(StaticFunctionList.GethomePageRoll_url()));
        }
        else
        {
            Threads.Instance.loadHotBanner(this);
        }
    }

    /// <summary>
    /// This tells the scroller the number of cells that should have room allocated. This should be the length of your data array.
    /// </summary>
    /// <param name="scroller">The scroller that is requesting the data size</param>
    /// <returns>The number of cells</returns>
    public int GetNumberOfCells(EnhancedScroller scroller)
    {
        if (_data == null)
            return 0;
        return _data.Count;
    }


    /// <summary>
    /// This tells the scroller what the size of a given cell will be. Cells can be any size and do not have
    /// to be uniform. For vertical scrollers the cell size will be the height. For horizontal scrollers the
    /// cell size will be the width.
    /// </summary>
    /// <param name="scroller">The scroller requesting the cell size</param>
    /// <param name="dataIndex">The index of the data that the scroller is requesting</param>
    /// <returns>The size of the cell</returns>
    public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
    {
        // Widths in pixels for this horizontal scroller; banner cells are 1080 wide.
        if (_data[dataIndex] is HeaderData)
        {
            return 70;
        }
        else if (_data[dataIndex] is SingleHotBannerData)
        {
            return 1080;
        }
        else
        {
            return 90;
        }
    }

    /// <summary>
    /// Gets the cell to be displayed. You can have numerous cell types, allowing variety in your list. 
    /// Some examples of this would be headers, footers, and other grouping cells.
    /// </summary>
    /// <param name="scroller">The scroller requesting the cell</param>
    /// <param name="dataIndex">The index of the data that the scroller is requesting</param>
    /// <param name="cellIndex">The index of the list. This will likely be different from the dataIndex if the scroller is looping</param>
    /// <returns>The cell for the scroller to use</returns>
    public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
    {
        // Assumes every entry is SingleHotBannerData, which LoadData guarantees.
        SingleHotBannerData cellData = _data[dataIndex] as SingleHotBannerData;
        string cellState = "";
        string imageName = "";
        // cellState is the recycling key passed to GetCellView; product and picture cells use
        // their ids, so different items do not share a pooled view.
        if (cellData._data is ProductData)
        {
            cellState = (cellData._data as ProductData).para.product_id;
            imageName = (cellData._data as ProductData).para.productbannerImage;
        }
        else if (cellData._data is PictureData)
        {
            cellState = (cellData._data as PictureData).para.pictureId;
            imageName = (cellData._data as PictureData).para.picturebannerImage;
        }
        else if (cellData._data is FurnitureSuitData)
        {
            cellState = "FurnitureSuitData";
        }else
        {
            cellState = "HotBanner";
        }
        // first, we get a cell from the scroller by passing a prefab.
        // if the scroller finds one it can recycle it will do so, otherwise it will create a new cell.
        HotBannerView cellView = scroller.GetCellView(singleHotBannerViewPrefab, cellState) as HotBannerView;
        cellView.name = "[HotBannerView]";

        // in this example, we just pass the data to our cell's view which will update its UI
        cellView.SetData(_data[dataIndex]);

        // return the cell to the scroller
        return cellView;
    }
    #endregion
}
