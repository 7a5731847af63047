/*
 * Sizes and fills a panel the same way as SecondClassifyItemList, but writes the height into a
 * LayoutElement's preferred height instead of the RectTransform. Its Awake leaves the buttons as
 * they are.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class SecondClassifyItemList3 : MonoBehaviour
{
    [SerializeField]
    private List<AreaClassifyBtnClick> mAreaClassifyBtnList;
    //第一个item在container中的高度.
    const int mFirstHeight = 110;
    //每个item的高度.
    const int mIntervalHeight = 100;          //设置最小高度，最终高度动态确定
    //每行itemde的个数.
    const int mItemNumberInEachLine = 5;
    void Awake()
    {
    }
    void Start()
    {
    }
    /// <summary>
    /// 6 sub-categories give (6 + 4) / 5 = 2 lines; buttons 0 to 5 are filled and the rest hidden.
    /// When there are more sub-categories than buttons, only as many as there are buttons are
    /// filled, and the log reports that smaller count.
    /// </summary>
    public void SetFirstClassifyPara(Galbevel.Data.FirstCategory _cate)
    {
        int cateCnt = _cate.sub_cat.Count;
        int lineNum = (cateCnt + mItemNumberInEachLine - 1) / mItemNumberInEachLine;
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
        Debug.Log("Set Second Classify List For:　" + _cate.name + " , len = " + cateCnt);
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
    /// Requires a LayoutElement on this object. 2 lines give a preferred height of 100 + 110 = 210,
    /// and 0 lines are raised to 1, giving 110.
    /// </summary>
    private void SetLine(int _line_num)
    {
        //最少应该有1行.
        if (_line_num == 0)
        {
            _line_num = 1;
        }
        var layoutCom = this.gameObject.GetComponent<LayoutElement>();
        layoutCom.preferredHeight = (_line_num - 1) * mIntervalHeight + mFirstHeight;
    }
}
