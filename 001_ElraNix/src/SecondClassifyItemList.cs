/*
 * Sizes a second-level panel to the number of five-button lines its sub-categories need, fills one
 * button per sub-category and hides the spare buttons. The height is written directly into the
 * RectTransform.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SecondClassifyItemList : MonoBehaviour 
{
	[SerializeField]
	private List<AreaClassifyBtnClick> mAreaClassifyBtnList;
	//第一个item在container中的高度.
    const int mFirstHeight = 110;
    //每个item的高度.
    const int mIntervalHeight = 100;
	//每行itemde的个数.
    const int mItemNumberInEachLine = 5;
	/// <summary>
	/// Hides every button until SetFirstClassifyPara shows the ones it fills.
	/// </summary>
	void Awake()
	{
        int btnCount = mAreaClassifyBtnList.Count;
        for (int i = 0; i < btnCount; i++)
        {
            mAreaClassifyBtnList[i].gameObject.SetActive(false);
        }
	}
	// Use this for initialization
	void Start () 
	{
		
	}

    /// <summary>
    /// The line count is a ceiling division by 5: 12 sub-categories give (12 + 4) / 5 = 3 lines.
    /// Sub-categories beyond the number of buttons get no button, but the line count still uses the
    /// full count.
    /// </summary>
    public void SetFirstClassifyPara(Galbevel.Data.FirstCategory _cate)
    {

        Debug.Log("Set Second Classify List For:　" + _cate.name);
        int cateCnt = _cate.sub_cat.Count;
        int lineNum = (cateCnt + mItemNumberInEachLine - 1 )/ mItemNumberInEachLine;
        SetLine(lineNum);
        //处理不合法的四级列表为空的情况
        //目前设置为层级控件不显示.

        if (mAreaClassifyBtnList.Count < cateCnt)
        {
            cateCnt = mAreaClassifyBtnList.Count;
        }
        for (int i = 0; i < cateCnt; i++)
        {
            mAreaClassifyBtnList[i].SetClassifyStr(_cate.name, _cate.sub_cat[i].name);
            mAreaClassifyBtnList[i].gameObject.SetActive(true);
        }
        int btnCount = mAreaClassifyBtnList.Count;
        if (btnCount >= cateCnt)
        {
            for (int i = cateCnt; i < btnCount; i++)
            {
                mAreaClassifyBtnList[i].gameObject.SetActive(false);
            }
        }
        
    }
	/// <summary>
	/// The height is 110 for the first line plus 100 for each further line, so 3 lines give 310.
	/// Zero lines are raised to 1, so an empty category still gets 110.
	/// </summary>
	private void SetLine(int _line_num)
	{
        //最少应该有1行.
        if (_line_num == 0)
        {
            _line_num = 1;
        }
        Vector2 size = this.gameObject.GetComponent<RectTransform>().sizeDelta;
        size.y = (_line_num - 1) * mIntervalHeight + mFirstHeight;
        this.gameObject.GetComponent<RectTransform>().sizeDelta = size;
	}
}
