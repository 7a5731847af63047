/*
 * Shows paged results of an area-and-type product search in an EnhancedScroller, fetching rows
 * from a web endpoint one range at a time. LoadData runs the first query and keeps place and type
 * for later pages. A drag start made while no request is running calls OnValueChange2, which
 * starts AutoSearch for the next step_num rows when the last visible row is near the end of _data.
 * Both coroutines parse replies into the shared _data list through JsonParse and set index_end to
 * its new count, while currentDownloadState keeps one request at a time. A "null" reply on a later
 * page marks the end of data, which OnEndDrag reports once.
 */
using EnhancedScrollerDemos.MultipleCellTypesDemo;
using EnhancedUI.EnhancedScroller;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Web;
using UnityEngine.EventSystems;

public class AreaSearchControl : MonoBehaviour, IEnhancedScrollerDelegate,IBeginDragHandler,IEndDragHandler
{

    public static AreaSearchControl instance;
    public Button back_Btn;
    public Button search_Btn;
    public Text class_word;
    public string Place;

    
    /// <summary>
    /// index_start and index_end hold the row range of the last request; after each successful load
    /// index_end becomes the row count, so the next page begins at index_end + 1.
    /// </summary>
    private int index_start = 0;
    /// <summary>
    /// Rows fetched per automatic page, and also how close to the end of _data the last visible row
    /// must be before a fetch starts.
    /// </summary>
    public int step_num = 3;
    private int current_index;
    private int index_end;
    private int num_result; //搜索结果的总数量
    private int save_result_num;
    /// <summary>
    /// Set to Downloading by LoadData and OnValueChange2, and back to NotStart at the end of both
    /// coroutines on every reply path, so at most one request runs at a time.
    /// </summary>
    public DownloadState currentDownloadState = DownloadState.NotStart;
    /// <summary>
    /// Set by AutoSearch when the server has no more rows and the last row is already on screen;
    /// OnEndDrag reads it and clears it.
    /// </summary>
    private bool note_no_more_product = false;

    List<Data> _data;

    public   EnhancedScroller scroller;
    public EnhancedScrollerCellView cellPrefab;
    public EnhancedScrollerCellView pictureCellViewPrefab;
    public RectTransform _content;

    public int cellSize;
    public int cellPadiding;

    private string place;
    Vector2 prePointPos;

   

    private string type;

    /// <summary>
    /// instance stays null until this component has started; the scroller asks this class for its
    /// rows through the delegate set here.
    /// </summary>
    void Start()
    {
        instance = this;
        _data = new List<Data>();
        scroller.Delegate = this;
        ListenAllButton();

    }

    void OnDisable()
    {

        if (MainUI.instance != null)
        {
            if (MainUI.instance.wrong_code_image!=null)
        {
            MainUI.instance.wrong_code_image.SetActive(false);
        }
        }
       

    }

    void OnEnable()
    {
        // On first activation OnEnable runs before Start, when _data is still null, so the null
        // check is needed before redrawing.
        if(_data!=null)
        {
            if(_data.Count !=0)
            scroller.RefreshActiveCellViews();
        }
   }
    public void AreaResultDisable()
    {
        _data.Clear();
        scroller.ReloadData();
    }

    void ListenAllButton()
    {

        // Leaving the results page empties the list and reloads the scroller, so the next search
        // opens with no old rows.
        back_Btn.onClick.AddListener(delegate ()
        {
       

        UIManager.Instance.getInterfaceBack(MainUI.instance.Area_result_ProductUI);
        if (SelectedCellManager.instance != null)
        {
                  SelectedCellManager.instance.HideComboBox();
        }

            MainUI.instance.wrong_code_image.SetActive(false);
            _data.Clear();
                                                            scroller.ReloadData();

        });
        search_Btn.onClick.AddListener(delegate ()
        {
            UIManager.Instance.SetInterfaceForward(MainUI.instance.Search_UI, false);
        });

    }

    public IEnumerator LoadData(string _place, string _type, int _x, int _y)
    {
        this.currentDownloadState = DownloadState.Downloading;
        this.index_start = _x;
        this.index_end = _y;
        this.place = _place;
        this.type = _type;
        // Place and type are URL-encoded before going into the query string, and kept in fields so
        // AutoSearch can repeat them for later pages.
        string product_from = HttpUtility.UrlEncode(_place);
        string product_type = HttpUtility.UrlEncode(_type);

        string url = StaticFunctionList.GetAreaSelect_url() + "place=" + product_from + "&type=" + product_type
         + "&from=" + _x + "&to=" + _y;

        WWW www = new WWW(url);

        Debug.Log("url=" + url);

        yield return www;

        if (www.error != null)
        {

            Reset();
            // Nothing was loaded, so the next page starts again from the first row.
            index_end = _data.Count;
            Debug.Log("error: " + www.error);
            string alert_net_work_error = "网络连接错误！";
            StartCoroutine(MainUI.instance.SetObjFalse(MainUI.instance.Wrong_code_news, MainUI.instance.Wrong_code_newsText, alert_net_work_error, 1f));


        }
        else
        {

            Debug.Log("www.text==AreaSelect=" + www.text);

            string response_data = www.text.Trim();

            // The server answers the literal text "null" when nothing matches; the empty-result
            // image is shown and the list emptied.
            if (response_data == "null")
            {
                Debug.Log("www.text==AreaSelect11111111111111=>" + www.text);
                MainUI.instance.wrong_code_image.SetActive(true);
                Reset();
            }
            else
            {
                Debug.Log("www.text==AreaSelect2222222222221=>" + www.text);

                // Waits until JsonParse has filled _data, so the count read next includes the new
                // rows.
                yield return StartCoroutine(JsonParse.GetProductParaFromJsonStr(_data, response_data, scroller, false));

                index_end = this._data.Count;





            }
        }

        www.Dispose();
        this.currentDownloadState = DownloadState.NotStart;

    }
    public void OnBeginDrag(PointerEventData eventData)
    {
        if ( currentDownloadState != DownloadState.Downloading)
        {

            OnValueChange2();
        }

        // The start position is kept so OnEndDrag can tell which way the drag went.
        prePointPos = eventData.position;

    }
    public void OnEndDrag(PointerEventData eventData)
    {
        Debug.Log("end pos: " + eventData.position +" , note no more product is " + note_no_more_product);

        // Screen y grows upward, so a larger end y means the finger moved up, toward later rows;
        // only then is the end-of-data notice shown.
        if (eventData.position.y > prePointPos.y  && note_no_more_product)
        {
                string alert_news_last = "已经没有更多数据了！";
                StartCoroutine(MainUI.instance.SetObjFalse(MainUI.instance.Wrong_code_news,
                    MainUI.instance.Wrong_code_newsText, alert_news_last, 0.5f));
               

        }

        // The flag is cleared after every drag, so one "null" reply gives at most one notice.
        note_no_more_product = false;




    }



    public  void OnValueChange2()
    {
        if (currentDownloadState == DownloadState.Downloading)
        {
            Debug.Log("currentDownloadState is downloading");
        }
        else
        {

            if (_data == null)
            {
                Debug.Log("_data in StoreSearchControl is null!");
            }
            else
            {


              
                // EndDataIndex is the zero-based index of the last visible row. With step_num 3
                // and 10 rows, a last visible index of 8 gives 11 > 10 and fetches; an index of 6
                // gives 9 and does not.
                if (scroller.EndDataIndex + step_num > _data.Count)
                {
                    // The state is set before the coroutine starts, so another drag cannot start a
                    // second request while this one runs.
                    currentDownloadState = DownloadState.Downloading;
                    StartCoroutine(AutoSearch(index_end + step_num));



                }




            }
        }


    }

    public IEnumerator AutoSearch(int _index)
    {


        // Example: with index_end 10 and step_num 3 the call is AutoSearch(13), which requests
        // rows 11 to 13.
        index_start = index_end + 1;
        index_end = _index;

        string product_from = HttpUtility.UrlEncode(this.place);
        string product_type = HttpUtility.UrlEncode(this.type);

        string url = StaticFunctionList.GetAreaSelect_url() + "place=" + product_from + "&type=" + product_type
         + "&from=" + index_start + "&to=" + index_end;




        Debug.Log("开始自动搜索from" + index_start + "to" + index_end + "url" + url);





        WWW www = new WWW(url);
        yield return www;



        if (www.error != null)
        {
            // A failed page rewinds index_end, so the next drag asks for the same range again.
            index_end = index_start - 1;
            Debug.Log("www.error: " + www.error);
            string alert_net_work_error = "网络连接错误！";
            StartCoroutine(MainUI.instance.SetObjFalse(MainUI.instance.Wrong_code_news, MainUI.instance.Wrong_code_newsText, alert_net_work_error, 1f));


        }
        else
        {

            Debug.Log("www.text==AreaSelect=" + www.text);

            string response_data = www.text.Trim();

            if (response_data == "null")
            {


                // On a "null" reply index_end falls back to the row count, so the next drag asks
                // again from the row after the last one held.
                index_end = _data.Count;
                Debug.Log("ProductSearchControl : www.text: " + www.text);


                if (_data.Count == 0)
                {
                   


                    MainUI.instance.wrong_code_image.SetActive(true);
                    Reset();
                }
                else
                {
                    Debug.Log("scroller.EndDataIndex: " + scroller.EndDataIndex + " , index_end : " + index_end);



                    // EndDataIndex + 1 is the number of rows up to the last visible one; with 12
                    // rows and index 11 visible, 12 <= 12 and the list is at its end.
                    if (index_end <= scroller.EndDataIndex + 1)
                    {
                            note_no_more_product = true;
                        
                        
                    }





                }

            }
            else
            {

                yield return StartCoroutine(JsonParse.GetProductParaFromJsonStr(_data, response_data, scroller, true));

                // index_end follows the row count rather than the requested upper bound, so a
                // short page leaves no gap before the next range.
                index_end = this._data.Count;



            }
        }
        www.Dispose();
        this.currentDownloadState = DownloadState.NotStart;





    }




    private void Reset()
    {
        _data.Clear();
        scroller.ReloadData();
    }



    /// <summary>
    /// Scroller delegate: the row count comes straight from _data, and every row has the fixed
    /// height cellSize.
    /// </summary>
    public int GetNumberOfCells(EnhancedScroller scroller)
    {
        return _data.Count;
    }

    public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
    {
        return cellSize;
    }

    public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
    {
        // Pictures get the picture row, everything else the product row (cellPrefab).
        CellView cellView;
        if (_data[dataIndex] is PictureData)
        {
            cellView = scroller.GetCellView(pictureCellViewPrefab) as CellPictureSearch;
            cellView.name = "[Picture] " + (_data[dataIndex] as PictureData).para.pictureName;
        }
        else
        {
            cellView = scroller.GetCellView(cellPrefab) as CellProductSearch;
            cellView.name = "[Product] " + (_data[dataIndex] as ProductData).para.product_name;
        }


        cellView.gameObject.SetActive(true);

        cellView.SetData(_data[dataIndex]);

        return cellView;

    }

}
