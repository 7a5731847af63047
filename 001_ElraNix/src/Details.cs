/*
 * Shows one product's details in a slide-in panel and keeps them current. Init fills every text
 * field from a ProductPara and the contact strings, then asks ProductInfoUpdater, when present, to
 * refresh the product for this panel. updateProductInfo later merges a newer ProductPara with the
 * same product_id and redraws the changeable fields. refreshProductInfo shows or hides the two
 * call rows and wires their buttons, whose handlers dial the numbers held in productPara.
 * MoveOffest and hideDetailsUi play the panel's DOTween animation forward or backward and keep
 * isShow and the mask in step.
 */
using System;
using DG.Tweening;
using EnhancedScrollerDemos.MultipleCellTypesDemo;
using UnityEngine;
using UnityEngine.UI;

public class Details : MonoBehaviour
{

    public static Details instance;
    /// <summary>
    /// Tracks whether the panel is open; MoveOffest flips it and hideDetailsUi clears it, so after
    /// a hide the next toggle always plays forward.
    /// </summary>
    private bool isShow;
    public GameObject mask;
    public Button backBtn;
    public Image icon_Image;
    public Text product_Name;
    public Text StoreAddress;
    public Text Seller;
    public Text product_Type;
    public Text product_Material;
    public Text product_Size;
    public Text product_Description;
    public Text store_phone_text;
    public Text store_mobile_text;
    public Text likeNum;
    public Button store_phone_btn;
    public Button store_mobile_btn;
    /// <summary>
    /// Fetched in Start, so MoveOffest and hideDetailsUi need Start to have run first.
    /// </summary>
    DOTweenAnimation details_Ui;
    /// <summary>
    /// The product last passed to Init; the call handlers dial its store_phone and store_mobile,
    /// not the shown text.
    /// </summary>
    private ProductPara productPara;
    private string phonestr;
    private string Mobilestr;


    // Use this for initialization
    void Start()
    {
        instance = this;
        isShow = false;
        details_Ui = GetComponent<DOTweenAnimation>();
        backBtn.onClick.AddListener(MoveOffest);
    }
    void Awake()
    {
        instance = this;
    }

    public void Init(ProductPara _para, Sprite _icon_image, string store_phone, string store_mobile)
    {
        productPara = _para;
        icon_Image.sprite = _icon_image;
        Seller.text = _para.seller;
        store_mobile_text.text = store_mobile;
        store_phone_text.text = store_phone;
        product_Name.text = ChangeTextShow(_para.product_name);
        StoreAddress.text = _para.storeAddress;
        product_Type.text = _para.product_type;
        product_Material.text = _para.product_material;
        // E.g. length 120, width 60 and height 75 give 长120×宽60×高75 (cm).
        product_Size.text = "长" + _para.product_length + "×宽" + _para.product_width + "×高" + _para.product_height + " (cm)";
        product_Description.text = _para.product_description;
        Debug.Log("set likenum.text = " + productPara.likeNum);
        likeNum.text = productPara.likeNum.ToString();

        // Runs after the texts above because it sets both contact texts again and hides the row of
        // any empty number.
        refreshProductInfo(store_phone, store_mobile);

        if (ProductInfoUpdater.instance != null)
        {
            ProductInfoUpdater.instance.refreshProductInfo(_para, gameObject, UpdateInterfaceEnum.ProductDetail);
        }
    }

    public void refreshProductInfo(string _store_phone, string _store_mobile)
    {
        // An empty string hides the whole row, which is the button's parent; any other value shows
        // it again. null is not equal to "", so it goes to the else branch.
        if (_store_mobile == "")
        {
            store_mobile_btn.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            store_mobile_btn.transform.parent.gameObject.SetActive(true);
            store_mobile_text.text = _store_mobile;
            // Removing first keeps exactly one CallMobilePhone listener however often this runs;
            // RemoveListener does nothing if it was not added.
            store_mobile_btn.onClick.RemoveListener(CallMobilePhone);
            store_mobile_btn.onClick.AddListener(CallMobilePhone);
        }
        if (_store_phone == "")
        {
            store_phone_btn.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            store_phone_btn.transform.parent.gameObject.SetActive(true);
            store_phone_text.text = _store_phone;
            store_phone_btn.onClick.RemoveListener(CallPhone);
            store_phone_btn.onClick.AddListener(CallPhone);
        }
    }

    /// <summary>
    /// 比较ProductPara的根据likeNum是否需要更新拉表！
    /// </summary>
    /// <param name="_para"></param>
    public void updateProductInfo(ProductPara _para)
    {
        // Updates for other products are ignored. On a match, only the contact, address, like
        // count and real-view fields are copied into productPara, and the texts and call rows are
        // redrawn from productPara whether or not anything changed.
        if (_para.product_id == productPara.product_id)
        {
            if (_para.Equals(productPara))
            {
                Debug.Log("After updateProductInfo, ProductPara is equal!");
            }
            else
            {
                productPara.store_phone = _para.store_phone;
                productPara.storeAddress = _para.storeAddress;
                productPara.store_mobile = _para.store_mobile;
                productPara.likeNum = _para.likeNum;
                productPara.hasRealView = _para.hasRealView;
                productPara.unique_model_name = _para.unique_model_name;
                productPara.isRealViewReady = _para.isRealViewReady;
            }

            likeNum.text = productPara.likeNum.ToString();
            StoreAddress.text = productPara.storeAddress;
            product_Type.text = productPara.product_type;
            refreshProductInfo(productPara.store_phone, productPara.store_mobile);
        }
    }

    /// <summary>
    /// Wraps a name to at most two lines. Up to 7 characters are kept as they are. 8 to 19
    /// characters are split after the 7th with CRLF. Longer names keep only characters 8 to 19 and
    /// get '...' appended, so a 25-character name gives 7 characters, a line break, 12 characters
    /// and '...'. str must not be null.
    /// </summary>
    public string ChangeTextShow(string str)
    {
        string shown = "";
        if (str.Length <= 7)
        {
            shown = str;
        }
        else if (str.Length > 7 && str.Length <= 19)
        {
            string head = str.Substring(0, 7);
            string rest = str.Substring(7);
            shown = head + "\r\n" + rest;

        }
        else if (str.Length > 19)
        {
            string head = str.Substring(0, 7);
            string rest = str.Substring(7, 12);
            shown = head + "\r\n" + rest + "...";
        }
        return shown;
    }

    void MakeSurePhoneCall()
    {

    }

    void MakeSureMoblieCall()
    {

    }
    void CallPhone()
    {
        Application.OpenURL("tel://" + productPara.store_phone);
    }
    void CallMobilePhone()
    {
        Application.OpenURL("tel://" + productPara.store_mobile);
    }

    public void MoveOffest()
    {
        isShow = !isShow;
        if (isShow)
        {
            details_Ui.DOPlayForward();
            mask.SetActive(true);
        }
        else
        {
            details_Ui.DOPlayBackwards();
            mask.SetActive(false);
        }
    }
    public void hideDetailsUi()
    {
        if (isShow)
        {
            isShow = false;
            details_Ui.DOPlayBackwards();
            mask.SetActive(false);
        }
    }
}
