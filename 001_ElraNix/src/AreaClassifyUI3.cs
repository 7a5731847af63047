/*
 * Builds a scrollable two-level category browser. Start registers the back and search buttons and
 * launches loadDataThread, which fetches the category list over HTTP, parses it with LitJson and
 * hands it to SetUIData. SetUIData creates one FirstClassifyUI3 header and one hidden
 * SecondClassifyItemList3 panel per first-level category, both under the scroll container, in
 * matching order. A header click calls back through the static instance into
 * OpenSecondClassifyUI(int), which keeps at most one panel visible and records it in mOpenedIndex.
 * mLoadingState and mLoadTimes carry the load progress and the retry count across enable and
 * disable.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Galbevel.Data;
using UnityEngine;
using Galbevel.Common;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using BestHTTP;
using LitJson;
public class AreaClassifyUI3 : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start; the header buttons that SetUIData creates call back through it.
    /// </summary>
    public static AreaClassifyUI3 instance;
    public Button bacBtn;
    public Button searchbtn;
	/// <summary>
	/// Counts the retries loadDataThread has started after a response code other than "1001". It is
	/// capped at 3 and reset to 0 in OnDisable, so each time the object is enabled it gets a fresh
	/// budget.
	/// </summary>
	private int mLoadTimes = 0;
    private ClassifyCategory mClassifyCategory;
    /// <summary>
    /// Entry i here and entry i in mSecondClassifyItemList3 belong to the same first-level
    /// category, because SetUIData adds to both lists together. OpenSecondClassifyUI relies on
    /// this.
    /// </summary>
    public List<FirstClassifyUI3> mFirstClassifyUIList;
    public List<SecondClassifyItemList3> mSecondClassifyItemList3;
    LoadingState mLoadingState = LoadingState.NotStart;

    //ScrollView的Container.
    [SerializeField]
    GameObject mContentContainer;
    /// <summary>
    /// Index of the visible second-level panel, or -1 when none is open. Both OpenSecondClassifyUI
    /// overloads read and write it.
    /// </summary>
    int mOpenedIndex = -1;
    /// <summary>
    /// Header whose panel the FirstClassifyUI overload last opened; null when none is open.
    /// </summary>
    FirstClassifyUI mOpenedFirstClassifyUI;
    /// <summary>
    /// Spacer that SetBottomLayoutElement creates on first need and reuses afterwards.
    /// </summary>
    GameObject mBlankLayoutBottom;
    private void Awake()
    {
    }

    void OnEnable()
    {
        // Unity stops a disabled object's coroutines, so a load still marked Loading is restarted
        // here. NotStart is left to Start, and Loaded needs no reload.
        if (mLoadingState == LoadingState.NotStart || mLoadingState == LoadingState.Loaded)
        {
        }
        else
        {
            StartCoroutine(loadDataThread());
        }
    }

    void OnDisable()
    {
        mLoadTimes = 0;
    }

    // Use this for initialization
    void Start()
    {
		// Set before the load starts so that the header buttons SetUIData builds later can reach
		// this component.
		instance = this;
        // Start runs once per component, so each button gets its listener once. Calling OnBtnClick
        // again would add a second listener to each button.
        OnBtnClick();
        // The state must read Loading before the coroutine runs, so that a disable during the load
        // leads OnEnable to restart it.
        mLoadingState = LoadingState.Loading;
        StartCoroutine(loadDataThread());
    }

    public void init(bool s)
    {
    }
    public void OnBtnClick()
    {
        bacBtn.onClick.AddListener(()=> {
			UIManager.Instance.getInterfaceBack(MainUI.instance.Area_classify_UI);
        });
        searchbtn.onClick.AddListener(()=>{
			MainUI.instance.gotoSearchUI();
        });
    }


    /// <summary>
    /// Clears both lists, then handles each first-level category in order: it adds a header
    /// carrying the category's index and a hidden panel named after the category, so entry i of
    /// each list matches category i. A null category list logs an error and returns with
    /// mLoadingState unchanged. Only a completed pass sets the state to Loaded.
    /// </summary>
    void SetUIData(ClassifyCategory _data)
    {
        mSecondClassifyItemList3.Clear();
        mFirstClassifyUIList.Clear();
        List<FirstCategory> firstCategoryList = _data.data.list;
        if (firstCategoryList == null)
        {
            Debug.LogError("AreaClassifyUI2.SetUIData, para ClassifyCategory list is null!");
            return;
        }
        int categoryCount = firstCategoryList.Count;
        for (int i = 0; i < categoryCount; i++)
        {
            //生成多个FirstClassifyUI.
            FirstClassifyUI3 firstClassifyUI = CreateNewFirstClassifyUI();
            firstClassifyUI.SetClassifyInfo(firstCategoryList[i],i);
            mFirstClassifyUIList.Add(firstClassifyUI);

            //生成多个SecondClassifyItemList.
            SecondClassifyItemList3 secondClassifyItemList = AddSecondClassifyPanel(firstCategoryList[i].name + "_itemlist");
            secondClassifyItemList.SetFirstClassifyPara(firstCategoryList[i]);
            mSecondClassifyItemList3.Add(secondClassifyItemList);
        }
        mLoadingState = LoadingState.Loaded;
    }

    /// <summary>
    /// Sums the heights of the active headers and makes that the container height, keeping its
    /// width. For example, three active headers 120 high give 360. Second-level panels are not
    /// counted.
    /// </summary>
    void RefreshContentSize()
    {
        int fistClassifyItemNum = mFirstClassifyUIList.Count;
        float totalHeight = 0;
        for (int i = 0; i < fistClassifyItemNum; i++)
        {
            if (mFirstClassifyUIList[i].gameObject.activeSelf)
            {
                totalHeight += mFirstClassifyUIList[i].gameObject.GetComponent<RectTransform>().sizeDelta.y;
            }
        }
        Vector2 tempSize = mContentContainer.GetComponent<RectTransform>().sizeDelta;
        mContentContainer.GetComponent<RectTransform>().sizeDelta = new Vector2(tempSize.x, totalHeight);
    }

    /// <summary>
    /// Grows or shrinks the container height by the given amount and keeps its width. A container
    /// 360 high becomes 560 with 200, or 160 with -200.
    /// </summary>
    private void ChangeContentSize(float _chang_size)
    {
        Vector2 tempSize = mContentContainer.GetComponent<RectTransform>().sizeDelta;
        mContentContainer.GetComponent<RectTransform>().sizeDelta = new Vector2(tempSize.x, tempSize.y + _chang_size);
    }

    /// <summary>
    /// Works as an accordion toggle. With panel 2 open, a click on 4 hides 2 and shows 4. A second
    /// click on 4 hides it and sets the index back to -1. _index must be a valid index into
    /// mSecondClassifyItemList3.
    /// </summary>
    public void OpenSecondClassifyUI(int _index)
    {
        Debug.Log("AreaClassifyUI3. OpenSecondClassifyUI!!! _index: " + _index);

        if (mOpenedIndex == _index)
        {
            //双击，关闭.
            mSecondClassifyItemList3[_index].gameObject.SetActive(false);
            mOpenedIndex = -1;
        }
        else
        {
            if (mOpenedIndex != -1)
            {
                mSecondClassifyItemList3[mOpenedIndex].gameObject.SetActive(false);
            }
            //第一次点击，显示.
            mSecondClassifyItemList3[_index].gameObject.SetActive(true);
            mOpenedIndex = _index;
        }
    }

    /// <summary>
    /// Toggles panel _index of a multi-slot FirstClassifyUI header; an _index past the header's
    /// panel count does nothing. An open panel is hidden and moved back under its own header. A
    /// closed panel is shown and moved under the last header in mFirstClassifyUIList, keeping its
    /// world position.
    /// </summary>
    public void OpenSecondClassifyUI(FirstClassifyUI _firstClassifyUI, int _index)
    {
        int firstItemCnt = mFirstClassifyUIList.Count;
        if (_firstClassifyUI.mSecondClassifyItemLists.Count > _index)
        {
            if (_firstClassifyUI.mSecondClassifyItemLists[_index].gameObject.activeSelf)
            {
               
                _firstClassifyUI.mSecondClassifyItemLists[_index].gameObject.SetActive(false);
                // 还原
                _firstClassifyUI.mSecondClassifyItemLists[_index].gameObject.transform.SetParent(_firstClassifyUI.gameObject.transform,true);
                // Reparenting while keeping the world position can change the local scale, so x
                // and y are set back to 1.
                _firstClassifyUI.mSecondClassifyItemLists[_index].gameObject.transform.localScale = new Vector3(1,1,0);
                // When the header is the last one, the spacer that stood in for the panel beneath
                // it is hidden as well.
                if (_firstClassifyUI == mFirstClassifyUIList[firstItemCnt - 1])
                {
                    SetBottomLayoutElement(_firstClassifyUI.mSecondClassifyItemLists[_index].gameObject, false);
                }
                
                mOpenedFirstClassifyUI = null;
                mOpenedIndex = -1;
            }
            else
            {
                _firstClassifyUI.mSecondClassifyItemLists[_index].gameObject.SetActive(true);
                _firstClassifyUI.mSecondClassifyItemLists[_index].gameObject.transform.SetParent(mFirstClassifyUIList[firstItemCnt - 1].gameObject.transform, true);
                // The earlier panel is still active, so this recursive call takes the closing
                // branch and clears the opened header and index. The lines below then set them to
                // the new panel.
                if (mOpenedFirstClassifyUI != null && mOpenedIndex != -1)
                {
                    OpenSecondClassifyUI(mOpenedFirstClassifyUI, mOpenedIndex);
                }

                if (_firstClassifyUI == mFirstClassifyUIList[firstItemCnt-1])
                {
                    //设置layout。
                    SetBottomLayoutElement(_firstClassifyUI.mSecondClassifyItemLists[_index].gameObject, true);
                }

                mOpenedFirstClassifyUI = _firstClassifyUI;
                mOpenedIndex = _index;
            }
        }
    }

    /// <summary>
    /// When _isVisible is false, only hides the spacer, and does nothing if the spacer was never
    /// created. Otherwise it loads the BlankLayoutBottomPrefab resource under the container on
    /// first use, shows the spacer and adds a LayoutElement if one is missing. It then copies the
    /// panel's sizeDelta into the preferred width and height; a panel 400 wide and 310 high gives
    /// 400 by 310.
    /// </summary>
    private void SetBottomLayoutElement(GameObject _secondItemListObj, bool _isVisible)
    {
        if (_isVisible == false)
        {
            if (mBlankLayoutBottom != null)
            {
                mBlankLayoutBottom.SetActive(false);
            }
        }
        else
        {
            if (mBlankLayoutBottom == null)
            {
                mBlankLayoutBottom = Instantiate(Resources.Load("BlankLayoutBottomPrefab")as GameObject);
                mBlankLayoutBottom.SetActive(_isVisible);
                mBlankLayoutBottom.transform.SetParent(mContentContainer.transform, false);
                mBlankLayoutBottom.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0, 0, 0);
                mBlankLayoutBottom.transform.localScale = new Vector3(1, 1, 0);
            }

            mBlankLayoutBottom.SetActive(_isVisible);
            LayoutElement layoutElem = mBlankLayoutBottom.GetComponent<LayoutElement>();
            if (layoutElem == null)
            {
                layoutElem = mBlankLayoutBottom.AddComponent<LayoutElement>();
            }
            Vector2 size = _secondItemListObj.GetComponent<RectTransform>().sizeDelta;
            layoutElem.preferredHeight = size.y;    //这就是咱们白色图片对应的高了
            layoutElem.preferredWidth = size.x;
        }
    }

    /// <summary>
    /// Passing false for worldPositionStays puts the header in the container's local space rather
    /// than keeping the prefab's world placement. Returns the FirstClassifyUI3 on the prefab root.
    /// </summary>
    private FirstClassifyUI3 CreateNewFirstClassifyUI()
    {
        GameObject tempFirstClassifyUI = GameObject.Instantiate(Resources.Load("CommonSubClassifyUIPrefab3") as GameObject);
        tempFirstClassifyUI.SetActive(true);
        tempFirstClassifyUI.transform.SetParent(mContentContainer.transform,false);
        return tempFirstClassifyUI.GetComponent<FirstClassifyUI3>();
    }

    /// <summary>
    /// The new panel sits under the content container with its anchored position zeroed and scale 1
    /// on x and y. It gets the given name and stays inactive until a header click shows it.
    /// </summary>
    private SecondClassifyItemList3 AddSecondClassifyPanel(string _name = "defaultSecondClassifyPanel")
    {
        GameObject panel = GameObject.Instantiate(Resources.Load("SecondSubClassifyUI3") as GameObject);
        panel.transform.SetParent(mContentContainer.transform, false);
        panel.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0, 0, 0);
        panel.transform.localScale = new Vector3(1, 1, 0);
        panel.name = _name;
        panel.SetActive(false);

        return panel.GetComponent<SecondClassifyItemList3>();
    }


    /// <summary>
    /// Yielding on StartCoroutine(request) waits until the request finishes. A null response ends
    /// the coroutine with no retry. On code "1001" the UI is built; any other code starts a fresh
    /// loadDataThread while mLoadTimes is below 3, so at most three retries follow the first
    /// attempt. A thrown exception is logged and leaves mLoadingState at Loading.
    /// </summary>
    IEnumerator loadDataThread()
    {
        System.Uri uri = new System.Uri(StaticFunctionList.GetClassifyCategory());
        var request = new HTTPRequest(uri);
        request.Send();
        yield return StartCoroutine(request);
        //等待0.3秒,防止第一次访问scoket,可能连接失败
        yield return new WaitForSeconds(0.3f);
        string result = request.Response != null ? request.Response.DataAsText : null;
        Debug.Log("Result: =》" + result);
        Debug.Log("Url: " + StaticFunctionList.GetClassifyCategory());
        //检测远程连接是否异常
        if (result != null)
        {
            //加载
            try {
            // This first parse reads only the response code. The full ClassifyCategory parse runs
            // only on "1001".
            PreUIData baseData = JsonMapper.ToObject<PreUIData>(result);
            if (baseData.code.Equals("1001"))
            {
                mClassifyCategory = JsonMapper.ToObject<ClassifyCategory>(result);
                //更新场馆类型
                SetUIData(mClassifyCategory);
            }
            else if (baseData.code.Equals("1002"))
            {
                // "1002" and every other code take the same retry path.
                if (mLoadTimes < 3)
                {
                    mLoadTimes++;
                    Debug.LogError("Run after yield break!");
                    StartCoroutine(loadDataThread());
                }
            }
            else
            {
                //无数据
                if (mLoadTimes < 3)
                {
                    mLoadTimes++;
                    Debug.LogError("Run after yield break!");
                    StartCoroutine(loadDataThread());
                }
            }
            }catch(Exception e){
                Debug.Log(e.ToString ());
            }
         }
        yield break;
    }
}
