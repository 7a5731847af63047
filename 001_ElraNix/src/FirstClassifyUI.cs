/*
 * Fills one header row that has several image-and-text slots from a shared category list. It takes
 * items off the front of that list, so later rows receive the rest. Each filled slot gets a
 * second-level panel, created on demand under this object, and a button that asks
 * AreaClassifyUI3.instance to toggle that panel. Slots left without a category are hidden.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Galbevel.Data;
using Galbevel.Common;


public class FirstClassifyUI:MonoBehaviour
{
    [SerializeField]
    private List<Image> mImageList;
    [SerializeField]
    private List<Text> mTextList;
    [SerializeField]
    public List<SecondClassifyItemList3> mSecondClassifyItemLists;
    //是否处于显示第二层picker状态（文本显示状态）.
    private bool isDisplaySecondClassifyUI;
    /// <summary>
    /// Hides every label and clears every image. An empty text list ends Awake before the images
    /// are touched.
    /// </summary>
    private void Awake()
    {
        int num = mTextList.Count;
        if (num == 0)
        {
            return;
        }
        for (int i = 0; i < num; i++)
        {
            mTextList[i].gameObject.SetActive(false);
        }
        num = mImageList.Count;
        if (num == 0)
        {
            return;
        }
        for (int i = 0; i < num; i++)
        {
            mImageList[i].sprite = null;
        }
    }
    /// <summary>
    /// Changes the caller's list, because each filled slot removes its category. With 7 categories
    /// and 4 image slots, 4 slots are filled and 3 categories remain in the list. mTextList needs
    /// at least as many entries as mImageList, since both are indexed by slot.
    /// </summary>
    public void SetClassifyInfo(System.Collections.Generic.List<Galbevel.Data.FirstCategory> list)
    {
        int num = list.Count;
        //获得当前第一层subclassifyui可以显示几个按钮.
        if (num > mImageList.Count)
        {
            num = mImageList.Count;
        }
        for (int i = 0; i < num; i++)
        {
            // Always reads index 0, because the previous iteration removed its item from the list.
            FirstCategory firstCate = list[0];
            //需要显示.
            mImageList[i].gameObject.SetActive(true);
            SetImage(mImageList[i], firstCate.img_url);
            mTextList[i].text = firstCate.name;
            mTextList[i].gameObject.SetActive(true);
            // Creates panels only until one exists for this slot, so panels made on earlier calls
            // are reused.
            while (mSecondClassifyItemLists.Count <= i)
            {
                SecondClassifyItemList3 tempSecondItemList = AddSecondClassifyPanel(list[0].name + "_secondlist");
                mSecondClassifyItemLists.Add(tempSecondItemList);
                tempSecondItemList.gameObject.SetActive(false);
            }
            mSecondClassifyItemLists[i].SetFirstClassifyPara(firstCate);
            list.Remove(firstCate);
            //给每个按钮增加事件.
            int index = i;
            mImageList[i].gameObject.GetComponent<Button>().onClick.AddListener(() =>
            {
                AreaClassifyUI3.instance.OpenSecondClassifyUI(this, index);
            });
        }
        // Slots from num onward get no category and are hidden.
        if (num <= mImageList.Count)
        {
            int slotCount = mImageList.Count;
            for (int i = num; i < slotCount; i++)
            {
                //不需要显示.
                mImageList[i].gameObject.SetActive(false);
                mTextList[i].gameObject.SetActive(false);
            }
        }

    }
    private void SetClassfyInfo()
    {
    }

    private SecondClassifyItemList3 AddSecondClassifyPanel(string _name = "defaultSecondClassifyPanel")
    {
        GameObject instance = GameObject.Instantiate(Resources.Load("SecondSubClassifyUI3") as GameObject);
        instance.transform.SetParent(this.gameObject.transform, false);
        instance.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0, 0, 0);
        instance.transform.localScale = new Vector3(1, 1, 0);
        instance.name = _name;

        return instance.GetComponent<SecondClassifyItemList3>();
    }

    private void SetImage(Image _image, string _icon_url)
    {
        ImageLoader tempScript = _image.gameObject.GetComponent<ImageLoader>();
        if (tempScript == null)
        {
            tempScript = _image.gameObject.AddComponent<ImageLoader>();
        }
        tempScript.loadImage(StaticFunctionList.GetImageUrl(_icon_url));
    }
}
