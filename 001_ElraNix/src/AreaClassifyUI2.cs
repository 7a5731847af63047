/*
 * Shows the area classification screen. Start wires the back and search buttons and starts a
 * coroutine that fetches the category list over HTTP. An unexpected reply code makes that
 * coroutine retry, up to three times. A successful reply goes to SetUIData, which first fills the
 * first-level rows already placed in the scene and then instantiates more rows from a prefab until
 * the category list is used up. OpenSecondClassifyUI toggles one row's second-level list, keeps a
 * record of the list that is open, and moves an open list under the last first-level row. A blank
 * filler at the bottom of the content is sized to match whenever the last row's list opens or
 * closes.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using Galbevel.Data;
using LitJson;
using PelteVio;
using Galbevel.UI;
using BestHTTP;
public class AreaClassifyUI2 : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start rather than Awake, so it is not set until Start runs.
    /// </summary>
    public static AreaClassifyUI2 instance;
    public Button bacBtn;//back
    public Button searchbtn;
    /// <summary>
    /// Last parsed category reply; written only when the reply code is "1001".
    /// </summary>
    private ClassifyCategory mClassifyCategory;
    /// <summary>
    /// Rows set in the inspector are filled first; SetUIData appends the rows it instantiates, and
    /// nothing here removes any.
    /// </summary>
    public List<FirstClassifyUI> mFirstClassifyUIList;//一级分类
    [SerializeField]
    private GameObject mContentContainer;
    /// <summary>
    /// Together with mOpenedIndex, records the one second-level list that is currently open; null
    /// means none is open.
    /// </summary>
    private FirstClassifyUI mOpenedFirstClassifyUI;
    /// <summary>
    /// Filler made on first need by SetBottomLayoutElement and kept afterwards; later calls only
    /// toggle it active.
    /// </summary>
    private GameObject mBlankLayoutBottom;

    private int mLoadTimes = 0;  //网络连接错误时重连的次数
    /// <summary>
    /// Moves from NotStart to Loading in Start and to Loaded in SetUIData; a failed or exhausted
    /// load leaves it at Loading.
    /// </summary>
    private LoadingState mLoadingState = LoadingState.NotStart;
    /// <summary>
    /// Becomes -1 after a close; the starting 0 does no harm because mOpenedFirstClassifyUI starts
    /// null and both are checked together.
    /// </summary>
    private int mOpenedIndex = 0;

    void Awake() { }


    void OnEnable()
    {
        // The first OnEnable runs before Start, while the state is still NotStart, so it does
        // nothing; a Loaded screen keeps its rows. Coroutines stop when the object is deactivated,
        // so a load left at Loading starts again here.
        if (mLoadingState != LoadingState.NotStart && mLoadingState != LoadingState.Loaded)
        {
            StartCoroutine(loadDataThread());
        }
    }


    void OnDisable()
    {
        // Gives each enable cycle a fresh budget of retries.
        mLoadTimes = 0;
    }

    // Use this for initialization
    void Start()
    {
        instance = this;
        // Adds the listeners once; a second call would add them again.
        OnBtnClick();
        mLoadingState = LoadingState.Loading;
        StartCoroutine(loadDataThread());
    } 
    public void init(bool s)
    {

    }

    public void OnBtnClick()
    {

        //点击返回按钮
        bacBtn.onClick.AddListener(() =>
        {

           UIManager.Instance.getInterfaceBack(MainUI.instance.Area_classify_UI);
        });


        //点击打开搜索商品界面
        searchbtn.onClick.AddListener(() =>
        {
            MainUI.instance.gotoSearchUI();
        });

    }


    /// <summary>
    /// 设置UI的显示数据
    /// </summary>
    private void SetUIData(ClassifyCategory _data)
    {
        List<FirstCategory> firstCategoryList = _data.data.list;
        if (firstCategoryList == null)
        {
            Debug.LogError("AreaClassifyUI2.SetUIData, para ClassifyCategory list is null!");
        }


        //设置有的一级分类
        int firstClassifyUINum = mFirstClassifyUIList.Count;
        for (int i = 0; i < firstClassifyUINum; i++)
        {
            if (firstCategoryList.Count == 0)
            {
                mFirstClassifyUIList[i].gameObject.SetActive(false);
            }

            // Each row receives the whole shared list; the while loop below depends on these calls
            // taking entries out of it.
            mFirstClassifyUIList[i].SetClassifyInfo(firstCategoryList);//给一级分类的数据

        }

        //创建新的UI来显示
        while (firstCategoryList.Count != 0)
        {
            FirstClassifyUI classifyUIInfo = CreateNewFirstClassifyUI();
            classifyUIInfo.SetClassifyInfo(firstCategoryList);
            mFirstClassifyUIList.Add(classifyUIInfo);
        }

        mLoadingState = LoadingState.Loaded;
    }

    private void RefreshContentSize()
    {
        // Sets the content height to the sum of the active rows' heights and keeps the width: rows
        // at 200 and 150 plus a hidden third give 350.
        int firstClassifyNum = mFirstClassifyUIList.Count;
        float contentHeight = 0;

        for (int i = 0; i < firstClassifyNum; i++)
        {
            if (mFirstClassifyUIList[i].gameObject.activeSelf)
            {
                contentHeight += mFirstClassifyUIList[i].gameObject.GetComponent<RectTransform>().sizeDelta.y;
            }
        }

        Vector2 originalSizeDelta = mContentContainer.GetComponent<RectTransform>().sizeDelta;
        mContentContainer.GetComponent<RectTransform>().sizeDelta = new Vector2(originalSizeDelta.x, contentHeight);
    }

    private void ChangeContentSize(float _chang_size)
    {
        // Adds a signed amount to the current height: 350 with -100 becomes 250.
        Vector2 originalSizeDelta = mContentContainer.GetComponent<RectTransform>().sizeDelta;
        mContentContainer.GetComponent<RectTransform>().sizeDelta = new Vector2(originalSizeDelta.x, originalSizeDelta.y + _chang_size);
    }

    /// <summary>
    /// 打开二级类别
    /// </summary>
    /// <param name="_firstClassifyUI"></param>
    /// <param name="_index"></param>
    public void OpenSecondClassifyUI(FirstClassifyUI _firstClassifyUI, int _index)
    {
        int firstClassifyUINum = mFirstClassifyUIList.Count;



        // An index past the row's second-level lists is ignored.
        if (_firstClassifyUI.mSecondClassifyItemLists.Count > _index)
        {
            if (_firstClassifyUI.mSecondClassifyItemLists[_index].gameObject.activeSelf)
            {
                //如果已经打开
                _firstClassifyUI.mSecondClassifyItemLists[_index].gameObject.SetActive(false);
                // Returns the list to its own row, keeping its world position.
                _firstClassifyUI.mSecondClassifyItemLists[_index].gameObject.transform.SetParent(_firstClassifyUI.gameObject.transform, true);
                _firstClassifyUI.mSecondClassifyItemLists[_index].gameObject.transform.localScale = new Vector3(1, 1, 0);

                // Only a list belonging to the last row touches the bottom filler.
                if (_firstClassifyUI == mFirstClassifyUIList[firstClassifyUINum - 1])
                {
                    SetBottomLayoutElement(_firstClassifyUI.mSecondClassifyItemLists[_index].gameObject, false);
                }

                mOpenedFirstClassifyUI = null;
                mOpenedIndex = -1;
            }
            else
            {
                _firstClassifyUI.mSecondClassifyItemLists[_index].gameObject.SetActive(true);
                // An open list is moved under the last row in the list, whichever row it belongs
                // to.
                _firstClassifyUI.mSecondClassifyItemLists[_index].gameObject.transform.SetParent(mFirstClassifyUIList[firstClassifyUINum - 1].gameObject.transform, true);

                if (mOpenedFirstClassifyUI != null && mOpenedIndex != -1)
                {
                    // Closes the previously open list by re-entering this method: that list is
                    // active, so it takes the close branch and clears the record. Because this
                    // runs before the filler is set below, a new list in the last row still leaves
                    // the filler visible and sized to it.
                    OpenSecondClassifyUI(mOpenedFirstClassifyUI, mOpenedIndex);
                }
                if (_firstClassifyUI == mFirstClassifyUIList[firstClassifyUINum - 1])
                {
                    SetBottomLayoutElement(_firstClassifyUI.mSecondClassifyItemLists[_index].gameObject, true);
                }

                // Recorded last, after the recursive close has cleared the old record.
                mOpenedFirstClassifyUI = _firstClassifyUI;
                mOpenedIndex = _index;
            }
        }
    }


    /// <summary>
    /// 调整最底下的可伸展空余区域,打开二级标签时会产生新的内容显示高度,因而会导致滑动位置的改变
    /// 第一行第二行打开二级标签时无所谓,但是产生新的最后一行或者关闭最后一行时将重新设置地步可伸展空余区域的大小,保证滑动位置不会改变
    /// </summary>
    /// <param name="_secondItemListObj">打开的二级标签</param>
    /// <param name="_isVisible">所在位置是否可见</param>
    private void SetBottomLayoutElement(GameObject _secondItemListObj, bool _isVisible)
    {

        if (_isVisible)
        {
            //如果打开,底层布局的可伸展大小设置等于二级标签的大小
            if (mBlankLayoutBottom == null)
            {
                // Loaded from Resources on first use; it needs a RectTransform, which is read
                // below.
                mBlankLayoutBottom = GameObject.Instantiate(Resources.Load("BlankLayoutBottomPrefab") as GameObject);
                mBlankLayoutBottom.SetActive(_isVisible);

                // With false, it takes its local layout under the container instead of keeping its
                // world position.
                mBlankLayoutBottom.transform.SetParent(mContentContainer.transform, false);
                mBlankLayoutBottom.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0, 0, 0);
                mBlankLayoutBottom.transform.localScale = new Vector3(1, 1, 0);
            }

            mBlankLayoutBottom.SetActive(_isVisible);
            // Adds a LayoutElement when the prefab has none, so that the preferred size can be
            // set.
            LayoutElement layoutElementBottom = mBlankLayoutBottom.GetComponent<LayoutElement>();
            if (layoutElementBottom == null)
            {
                layoutElementBottom = mBlankLayoutBottom.AddComponent<LayoutElement>();
            }

            Vector2 itemSizeDelta = _secondItemListObj.GetComponent<RectTransform>().sizeDelta;
            // The filler copies the open list's size: a 720 by 300 list gives a preferred width of
            // 720 and height of 300.
            layoutElementBottom.preferredHeight = itemSizeDelta.y;
            layoutElementBottom.preferredWidth = itemSizeDelta.x;

        }
        else
        {
            //如果关闭,底层布局不可见
            if (mBlankLayoutBottom != null)
            {
                // Hidden rather than destroyed, so the next open reuses it.
                mBlankLayoutBottom.SetActive(false);
            }
        }

    }

    /// <summary>
    /// 创建一级类目UI
    /// </summary>
    private FirstClassifyUI CreateNewFirstClassifyUI()
    {
        // The returned component is null if the prefab carries no FirstClassifyUI.
        GameObject classifyuiCopy = GameObject.Instantiate(Resources.Load("CommonSubClassifyUIPrefab") as GameObject);
        classifyuiCopy.SetActive(true);
        classifyuiCopy.transform.SetParent(mContentContainer.transform, false);
        return classifyuiCopy.GetComponent<FirstClassifyUI>();
    }

    IEnumerator loadDataThread()
    {
        // No method is given, so BestHTTP sends a GET.
        HTTPRequest request = new HTTPRequest(new System.Uri(StaticFunctionList.GetClassifyCategory()));

        request.Send();
        // HTTPRequest is itself an enumerator, so this waits until the request finishes; the extra
        // 0.3 seconds come after.
        yield return StartCoroutine(request);
        yield return new WaitForSeconds(0.3f);

        // A missing response is handled like empty text: it is logged and not retried.
        string ret = request.Response != null ? request.Response.DataAsText : null;
        Debug.Log("Result: =》" + ret);
        Debug.Log("Url: " + StaticFunctionList.GetClassifyCategory());
        if (ret != null)
        {
            try
            {
                PreUIData baseData = LitJson.JsonMapper.ToObject<PreUIData>(ret);
                // 1001 carries data; 1002 and every other code both retry.
                if (baseData.code.Equals("1001"))
                {
                    mClassifyCategory = LitJson.JsonMapper.ToObject<ClassifyCategory>(ret);
                    SetUIData(mClassifyCategory);
                }
                else if (baseData.code.Equals("1002"))
                {
                    //无数据处理
                    if (mLoadTimes < 3)
                    {
                        // Retries happen while the count is 0, 1 or 2, so one enable cycle makes
                        // at most four requests.
                        ++mLoadTimes;

                        //重新获取
                        Debug.LogError("Run after yield break!");
                        // The retry runs in a new coroutine, and this one runs on to its end.
                        StartCoroutine(loadDataThread());
                    }
                }

                else
                {
                    if (mLoadTimes < 3)
                    {
                        ++mLoadTimes;

                        //重新获取
                        Debug.LogError("Run after yield break!");
                        StartCoroutine(loadDataThread());
                    }
                }
            }
            catch (System.Exception e)
            {
                // A parse failure is only logged; there is no retry and the state stays Loading.
                Debug.Log(e.ToString());

            }
        }
        else
        {
            Debug.LogError("Check Update,but no result! ");
        }


        yield break;
    }




}
