/*
 * Shows a paged list filled from the brand-select endpoint in an EnhancedScroller. The first
 * enable runs LoadData for rows 1 to 10, and each drag start made while no request is running
 * calls OnValueChange2, which starts AutoSearch for the next step_num rows. Both coroutines parse
 * replies into the shared _data list through JsonParse.GetStoreParaFromUrl and set index_end to
 * the new row count, while currentDownloadState keeps one request at a time. A "null" reply with
 * rows already shown sets note_no_more_product, which OnEndDrag turns into a one-time notice on an
 * upward drag.
 */
using UnityEngine;
using System.Collections;
using EnhancedUI.EnhancedScroller;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using EnhancedScrollerDemos.MultipleCellTypesDemo;
using System;
using PelteVio;

public class BrandScrollerViewCtrl : MonoBehaviour, IEnhancedScrollerDelegate, IBeginDragHandler, IEndDragHandler
{
    public static BrandScrollerViewCtrl instance;
    /// <summary>
    /// currentDownloadState guards paging requests; initDownloadState becomes Downloaded when
    /// LoadData ends, on error as well, so later enables keep the list instead of reloading it.
    /// </summary>
    private DownloadState currentDownloadState = DownloadState.NotStart;
    private DownloadState initDownloadState = DownloadState.NotStart;
    private int index_start = 0;
    /// <summary>
    /// Rows requested per drag.
    /// </summary>
    private int step_num = 20;

    List<Data> _data;

    public EnhancedScroller scroller;
    public EnhancedScrollerCellView cellPrefab;
    public RectTransform _content;

    public int cellSize;
    public int cellPadiding;

    public Button back_Btn;
    public Button search_Btn;
    private int current_index;
    /// <summary>
    /// Row count held after the last load; the next page starts at index_end + 1.
    /// </summary>
    private int index_end;
    private int num_result; //搜索结果的总数量
    private int save_result_num;

    Vector2 prePointPos;
    private bool note_no_more_product = false;

    void OnEnable()
    {
        Debug.Log("OnEnable: BrandScrollerViewCtrl!!!");

        // Only enables before the first LoadData has finished create a new list and fetch rows 1
        // to 10; on first activation this runs before Start.
        if (initDownloadState != DownloadState.Downloaded)
        {
            _data = new List<Data>();
            StartCoroutine(LoadData(1, 10));
        }




    }

    /// <summary>
    /// Calls the scroller's scroll-changed handler with a fixed vector and then refreshes the
    /// visible cells, so rows on screen match _data without the user scrolling.
    /// </summary>
    public void refreshActiveView()
    {
        Vector2 pos;
        pos.x = 0;
        pos.y = 5;



        scroller._ScrollRect_OnValueChanged(pos);
        scroller._RefreshActive();

        Debug.Log("BrandScrollerViewCtrl refresh views!");
    }

    void Start()
    {
        instance = this;

        scroller.Delegate = this;
        OnBtnAddListener();
    }

    void OnDisable()
    {
        // If the object is deactivated mid-request, Unity stops the coroutine before it resets the
        // state; resetting here keeps later drags able to load.
        currentDownloadState = DownloadState.NotStart;

        
            MainUI.instance.wrong_code_image.SetActive(false);
        

    }




    public void OnBeginDrag(PointerEventData eventData)
    {
        Debug.Log("On Value Drag!!!ProductSearchControl");
        if (currentDownloadState != DownloadState.Downloading)
        {

            OnValueChange2();

        }

        // The start position is kept so OnEndDrag can tell which way the drag went.
        prePointPos = eventData.position;

        Debug.Log("Begin Drag Pos: " + prePointPos);




    }

    public void OnEndDrag(PointerEventData eventData)
    {
        // A larger end y means the finger moved up, toward later rows. The flag is cleared only
        // when the notice is shown, so it stays set after a downward drag.
        if (eventData.position.y > prePointPos.y && note_no_more_product)
        {
                string alert_news_last = "已经没有更多数据了！";
                StartCoroutine(MainUI.instance.SetObjFalse(MainUI.instance.Wrong_code_news,
                    MainUI.instance.Wrong_code_newsText, alert_news_last, 0.5f));
                note_no_more_product = false;

                



        }





    }

    public void OnValueChange2()
    {
        if (currentDownloadState == DownloadState.Downloading)
        {
            Debug.Log("currentDownloadState is downloading");
        }
        else
        {
            {
                currentDownloadState = DownloadState.Downloading;

                Debug.Log("data.Count:" + _data.Count + ", index_end = " + index_end);

             
                    // Any idle drag start requests another page, however far the list is scrolled.
                    // Example: with index_end 10 and step_num 20 this is AutoSearch(30), which
                    // asks for rows 11 to 30.
                    StartCoroutine(AutoSearch(index_end + step_num));

                
            }
        }





    }


    public IEnumerator AutoSearch(int _index)
    {


        index_start = index_end + 1;
        index_end = _index;

        Debug.Log("开始自动搜索from" + index_start.ToString() + "to" + index_end.ToString());

        string url = StaticFunctionList.GetBrandSelect_url() + "from=" + index_start + "&to=" + index_end;

        Debug.Log("BrandScrollerViewCtrl auto search "+url);

        WWW www = new WWW(url);
        yield return www;

        if (www.error != null)
        {
            // A failed page rewinds index_end, as an empty reply does, so the next drag asks for
            // the same range again.
            index_end = index_start - 1;
            Debug.Log("www.error: " + www.error);
            string alert_net_work_error = "网络连接错误！";
            StartCoroutine(MainUI.instance.SetObjFalse(MainUI.instance.Wrong_code_news, MainUI.instance.Wrong_code_newsText, alert_net_work_error, 1f));



        }
        else
        {

            Debug.Log("www.text: " + www.text);

            string response_data = www.text.Trim();

            if (response_data == "null")
            {
                Debug.Log("BrandScrollerViewCtrl www.text: " + www.text);


				// index_end falls back to the row count, so the next drag asks again from the row
				// after the last one held.
				index_end = _data.Count;


                if (_data.Count == 0)
                {
                   


                    MainUI.instance.wrong_code_image.SetActive(true);

                }
                else
                {
                    
                    Debug.Log("scroller.EndDataIndex: " + scroller.EndDataIndex + " , index_end : " + index_end);



                        // EndDataIndex is zero-based, so EndDataIndex + 1 is the number of rows up
                        // to the last visible one; with 30 rows and index 29 visible, 30 <= 30
                        // marks the end.
                        if (index_end <= scroller.EndDataIndex + 1)
                        {

                            note_no_more_product = true;
                        }
                        
                  

                }

            }
            else
            {
                yield return StartCoroutine(JsonParse.GetStoreParaFromUrl(this._data, response_data, scroller, true));

                // index_end follows the row count rather than the requested bound, so a short page
                // leaves no gap before the next range.
                index_end = this._data.Count;



            }




        }
        www.Dispose();
        currentDownloadState = DownloadState.NotStart;





    }





    /// <summary>
    /// _data is cleared before the request, and index_end is first set to _to, then to the row
    /// count after a successful parse.
    /// </summary>
    public IEnumerator LoadData(int _from, int _to)
    {
        currentDownloadState = DownloadState.Downloading;

        index_end = _to;

        this._data.Clear();

        string url = StaticFunctionList.GetBrandSelect_url() + "from=" + _from + "&to=" + _to;
        WWW www = new WWW(url);

        Debug.Log(url);

        yield return www;



        if (www.error != null)
        {
            Debug.Log("error");
            // Nothing was loaded, so the next drag starts again from the first row.
            index_end = _data.Count;
            string alert_net_work_error = "网络连接错误！";
            StartCoroutine(MainUI.instance.SetObjFalse(MainUI.instance.Wrong_code_news, MainUI.instance.Wrong_code_newsText,
               alert_net_work_error, 1f));

        }
        else
        {
            Debug.Log("www.text: " + www.text);

            string response_data = www.text.Trim();

            // A literal "null" reply means no rows; the image is shown and _data stays empty from
            // the clear above.
            if (response_data == "null")
            {
                MainUI.instance.wrong_code_image.SetActive(true);
            }
            else
            {


                yield return StartCoroutine(JsonParse.GetStoreParaFromUrl(this._data, response_data, scroller, false));

                index_end = this._data.Count;

            }
        }

        www.Dispose();
        currentDownloadState = DownloadState.NotStart;
        initDownloadState = DownloadState.Downloaded;
    }







    public void OnBtnAddListener()
    {
        back_Btn.onClick.AddListener(delegate ()
        {
            UIManager.Instance.getInterfaceBack(MainUI.instance.Brand_select_UI);
        });
        search_Btn.onClick.AddListener(delegate ()
        {
            UIManager.Instance.SetInterfaceForward(MainUI.instance.Search_UI, false);
        });

    }


    public int GetNumberOfCells(EnhancedScroller scroller)
    {
        // Returns 0 while _data has not been created.
        if (_data != null)
        {
            return _data.Count;
        }
        else
        {
            return 0;
        }
    }

    public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
    {
        return cellSize;
    }

    public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
    {
        // Every row uses cellPrefab cast to CellStoreSearch, with the fixed height cellSize from
        // GetCellViewSize.
        CellStoreSearch cellView = scroller.GetCellView(cellPrefab) as CellStoreSearch;


        cellView.SetData(_data[dataIndex]);

        return cellView;

    }
}
