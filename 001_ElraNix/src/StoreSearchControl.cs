/*
 * Runs a keyword store search and pages the results into an EnhancedScroller, with one kind of
 * cell. LoadData clears the list and fetches the first range; the start of a drag calls
 * OnValueChange2, which starts AutoSearch when the visible end nears both the held count and
 * index_end. There is no download-state flag: AutoSearch raises index_end before its request goes
 * out, and that blocks further calls until a reply lowers it again. A "null" reply on the first
 * page shows the no-result image; on later pages it rewinds index_end and may set
 * note_no_more_product, which OnEndDrag turns into a message after an upward drag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using EnhancedUI.EnhancedScroller;
using EnhancedScrollerDemos.MultipleCellTypesDemo;
using PelteVio;
using UnityEngine.EventSystems;

public class StoreSearchControl : MonoBehaviour, IEnhancedScrollerDelegate, IBeginDragHandler, IEndDragHandler
{
    public static StoreSearchControl instance;

    /// <summary>
    /// Created in Start, so it is null until then; OnValueChange2 checks for this.
    /// </summary>
    private List<Data> _data;
    public EnhancedScroller scroller;
    public EnhancedScrollerCellView cellPrefab;
    public RectTransform _content;              //用来移动回顶部
    public int cellSize;                    //单元高度
    public int cellPadiding;                //滚动区域内边距
    private string type;
    private string keyword;
    private int current_index;

    private int index_start = 0;
    /// <summary>
    /// Set by LoadData to the requested end (10), not the returned count, so the first AutoSearch
    /// starts at 11 even when fewer rows came back; a failed first request leaves it at 0.
    /// </summary>
    private int index_end;
    private int step_num = 10;
    private Vector2 prePointPos;

    bool note_no_more_product = false;

    public void Ondisable()
    {
        MainUI.instance.wrong_code_image.SetActive(false);
    }

    void Start()
    {
        instance = this;
        _data = new List<Data>();
        scroller.Delegate = this;
    }

    /// <summary>
    /// Clears only the rows and the scroller; index_start and index_end keep their values.
    /// </summary>
    public void Reset()
    {
        _data.Clear();
        scroller.ReloadData();

    }

    //加载数据
    public IEnumerator LoadData(string _type, string _keyword, int _x, int _y)
    {
        index_start = _x;
        index_end = _y;

        _data.Clear();
        scroller.ReloadData();

        type = _type;
        keyword = _keyword;


        // URL-encoding keeps spaces and non-ASCII characters intact in the query string.
        string encodekey = System.Web.HttpUtility.UrlEncode(_keyword);              //获取keyword的urlencode编码
        string info_url = StaticFunctionList.GetSearch_url() + "type=" + _type + "&keyword=" + encodekey + "&from=" + _x + "&to=" + _y;
        WWW www = new WWW(info_url);
        Debug.Log(" store url: "+info_url);
        yield return www;

        if (www.error != null)
        {
            Reset();
            // Nothing was loaded, so the next page starts again from the first row.
            index_end = _data.Count;
            Debug.Log("www.error: " + www.error);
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
                yield return StartCoroutine(JsonParse.GetStoreParaFromUrl(_data, infoStr, scroller, false));   
            }
        }

        www.Dispose();
    }

    public IEnumerator AutoSearch(int _index)
    {

        // With index_end 10 and _index 20, this requests rows 11 to 20. Because index_end is
        // raised before the request, OnValueChange2 does not start another page while this one is
        // pending.
        index_start = index_end + 1;
        index_end = _index;

        string encodekey = System.Web.HttpUtility.UrlEncode(keyword);              //获取keyword的urlencode编码

        string info_url = StaticFunctionList.Search_url + "type=" + type + "&keyword=" + encodekey + "&from=" + index_start + "&to=" + index_end;
        WWW www = new WWW(info_url);
        yield return www;

        if (www.error != null)
        {
            // A failed page rewinds index_end, so the next drag asks for the same range again.
            index_end = index_start - 1;
            Debug.Log("www.error: " + www.error);
            string message = "网络连接错误！";
            StartCoroutine(MainUI.instance.SetObjFalse(MainUI.instance.Wrong_code_news, MainUI.instance.Wrong_code_newsText, message, 1.0f));
        }
        else
        {
            Debug.Log("www.text: " + www.text);
            string infoStr = www.text.Trim();
            if (infoStr == "null")
            {
                Debug.Log("www.text:1111111111 " + www.text);

                //在最底部下拉 会出现
                if (index_start == 1) {
                    MainUI.instance.wrong_code_image.SetActive(true);
                    Reset();
                }
                else
                {
                    // Takes back the step_num rows that were asked for and not returned, clamped
                    // at 0; for example, 20 becomes 10.
                    if (index_end >= step_num)
                    {
                        index_end = index_end - step_num;
                    }
                    else
                    {
                        index_end = 0;
                    }

                    // With 10 rows and EndDataIndex 9, the last row is already on screen, so the
                    // next upward drag reports that there are no more rows.
                    if (index_end <= scroller.EndDataIndex)
                    {//滑动数据超过所有数据
                        note_no_more_product = true;
                    }
                }
                
            }
            else
            {
                yield return StartCoroutine(JsonParse.GetStoreParaFromUrl(_data, infoStr, scroller, true));
                // Uses the actual count, so a short page of 4 rows after 10 makes the next request
                // start at 15.
                index_end = _data.Count;
            }
        }

        www.Dispose();
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        Debug.Log("On Value Drag!!!");
        // Called on every drag with no download check; the index_end test in OnValueChange2 is
        // what prevents overlapping requests.
        OnValueChange2();

        prePointPos = eventData.position;
        Debug.Log("Begin Drag Pos: "+prePointPos.ToString());
    }

    //store 滑动显示结果
    public void OnEndDrag(PointerEventData eventData)
    {
        // Screen y grows upward, so this is a drag that moved up.
        if ((eventData.position.y > prePointPos.y) && note_no_more_product)
        {
            string message = "已经没有更多数据了！";
            StartCoroutine(MainUI.instance.SetObjFalse(MainUI.instance.Wrong_code_news, MainUI.instance.Wrong_code_newsText, message, 0.5f));
        }

        // Cleared after every drag, so the message appears once for each time the flag is set.
        note_no_more_product = false;
    }

    public void OnValueChange2()
    {
        Debug.Log("On StoreSearchControl Value Change!");
        if (keyword == null || keyword.Trim() == "")
        {
            return;
        }
        if (_data == null)
        {
            Debug.Log("_data in StoreSearchControl is null!");
            return;
        }
        // For example, after the first load index_end and the count are both 10, and EndDataIndex
        // 5 gives 15 > 10 twice, so rows 11 to 20 are requested. While that request is out,
        // index_end is 20 and 15 > 20 fails.
        if ((scroller.EndDataIndex + step_num > _data.Count) && (scroller.EndDataIndex + step_num > index_end))
        {
            StartCoroutine(AutoSearch(index_end + step_num));
        }
    }





    public int GetNumberOfCells(EnhancedScroller scroller)
    {
        return _data.Count;
    }

    public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
    {
        // Every row uses the cellSize height set on the component.
        return cellSize;
    }

    public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
    {
        // A pooled view from the single prefab is refilled with this row's item each time it is
        // used.
        CellStoreSearch cellView = scroller.GetCellView(cellPrefab) as CellStoreSearch;
        cellView.SetData(_data[dataIndex]);
        return cellView;
    }
}
