/*
 * Drives one expandable furniture row. Its button toggles a detail box filled from para and passes
 * the row's sibling index to WelvoRaDetail.instance.ShowFurnitureBox. All rows share the static
 * WelvoRaDetail.oneFlag: opening a row sets it, closing clears it, and a closed row cannot open
 * while it is set. The open row's para is also stored in WelvoRaDetail.instance.cacheProductPara,
 * and the arrow sprite switches between downImage and upImage.
 */
using UnityEngine;
using UnityEngine.UI;

public class SingleFurniture : MonoBehaviour
{
    public Button comboBox_btn;
    public Text subProductName;
    public GameObject comboBox;
    public Text productType;
    public Text productMaterial;
    public Text productSize;
    public Text productDes;

    private Image mflag_Image;

    public Sprite downImage;
    public Sprite upImage;

    //缓存的数据
    public EnhancedScrollerDemos.MultipleCellTypesDemo.ProductPara para;
    bool isShow = false;

    void Start()
    {
        comboBox_btn.onClick.AddListener(ClickShow);
        mCacheflag_Image.sprite = downImage;
    }

    public void ClickShow()
    {
        if (isShow)
        {
            WelvoRaDetail.oneFlag = false;
            WelvoRaDetail.instance.ShowFurnitureBox(this.transform.GetSiblingIndex(), true);
            comboBox.SetActive(false);
            WelvoRaDetail.instance.cacheProductPara = null;
            mCacheflag_Image.sprite = downImage;
        }
        else
        {
            // Another row already has its box open, so this click is dropped and isShow is not
            // toggled.
            if (WelvoRaDetail.oneFlag)
            {
                return;
            }

            WelvoRaDetail.oneFlag = true;
            WelvoRaDetail.instance.ShowFurnitureBox(this.transform.GetSiblingIndex(), false);
            comboBox.SetActive(true);
            WelvoRaDetail.instance.cacheProductPara = para;
            mCacheflag_Image.sprite = upImage;

            productType.text = para.product_type;
            productMaterial.text = para.product_material;
            // Example: length 120, width 60 and height 75 give "长120×宽60×高75 (cm)".
            productSize.text = "长" + para.product_length.ToString() + "×宽" + para.product_width.ToString() + "×高" + para.product_height.ToString() + " (cm)";
            productDes.text = para.product_description;
        }
        isShow = !isShow;
    }

    /**
     * 点击了其他的区域
     */
    public void clearThisInterface()
    {
        // Resets only the labels and the arrow sprite; isShow and oneFlag keep their values, so
        // the row still counts as open if it was.
        string desText = "- -";
        productType.text = desText;
        productMaterial.text = desText;
        productSize.text = desText;
        productDes.text = desText;
        mCacheflag_Image.sprite = null;
    }
    /// <summary>
    /// Looks up the button's Image on first use and keeps it in mflag_Image for later calls.
    /// </summary>
    private Image mCacheflag_Image {
        get
        {
            if (mflag_Image == null)
            {
                mflag_Image = comboBox_btn.GetComponent<Image>();
            }
            return mflag_Image;
        }
    }
}
