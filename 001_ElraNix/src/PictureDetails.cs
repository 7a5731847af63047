/*
 * Shows the details of one picture record (PicturePara) on a screen and wires that screen's
 * buttons. Each component registers itself in a static dictionary by type2, so the static
 * isHideDetailsUI can reach the search screen without a reference. A caller runs one of the Init
 * overloads first, because the favourite, AR and image steps all read the picturePara that Init
 * stores. The favourite button saves through DBManager and then leaves the screen. The see button
 * starts the single-item AR view. DetailBackbtn and picturemask slide the Search_Picture_detail_UI
 * panel in and out, and ispictureshow tracks which way it last went.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using EnhancedScrollerDemos.MultipleCellTypesDemo;
using ElraNix.Data;
using DG.Tweening;
using UnityEngine.Events;
public class PictureDetails : BaseDetail
{
    public static PictureDetails instance;
    /// <summary>
    /// Static and shared by all instances, so it lives across scene reloads; a later Awake with
    /// the same type2 takes the entry over.
    /// </summary>
    public static Dictionary<PictureDetailsType, PictureDetails> PictureDetailsDict;
    public enum PictureDetailsType
    {
        pictureSearch,
        pictureScan
    }
    public PictureDetailsType type2;
    public Button DetailBackbtn;
    public Button picturemask;
    public bool ispictureshow;
    public new Text style_text;
    PicturePara picturePara;
    /// <summary>
    /// Only the three-argument Init sets this; a successful save updates the favourite count shown
    /// in it.
    /// </summary>
    CellView cellView;

    void Awake()
    {
        if (PictureDetailsDict == null)
        {
            PictureDetailsDict = new Dictionary<PictureDetailsType, PictureDetails>();
        }
        // The last component to wake with a type2 holds its entry, so a reloaded scene replaces
        // the screens of the one before.
        PictureDetailsDict[type2] = this;
    }
    private void OnEnable()
    {
    }
    /// <summary>
    /// Listeners are attached here, after base.Start, so they are added once per component.
    /// back_Btn and DetailBackbtn may be absent. picturemask is only wired when DetailBackbtn
    /// exists.
    /// </summary>
    protected override void Start()
    {
        base.Start();
        addFavorityBtn.onClick.AddListener(saveProductPara);
        if (back_Btn != null)
        {
            back_Btn.onClick.AddListener(() =>
            {
                UIManager.Instance.getInterfaceBack(MainUI.instance.Picture_Detail_UI);
            });
        }

        // The panel counts as hidden at start, so the first DetailBackbtn press slides it in.
        ispictureshow = false;

        if (DetailBackbtn != null)
        {
            DetailBackbtn.onClick.AddListener(ShowDetailUI);
            picturemask.onClick.AddListener(HideDetailIUI);
        }
        seeBtn.onClick.AddListener(viewARPicture);
    }
    public PicturePara getPicturePara()
    {
        return picturePara;
    }
    /// <summary>
    /// Dropping picturePara makes addProductPara log and return until the next Init. style_text
    /// gets the same "- -" placeholder as an empty field.
    /// </summary>
    public override void clearThisInterface()
    {
        base.clearThisInterface();
        picturePara = null;
        style_text.text = "- -";
    }
    /// <summary>
    /// 画作形式的详情模式
    /// </summary>
    /// <param name="_para"></param>
    public void Init(PicturePara _para)
    {
        clearThisInterface();
        picturePara = _para;
        is_icon_image_downloaded = false;
        Seller.text = _para.seller;
        likeNum.text = _para.favorite.ToString();
        product_Name.text = _para.pictureName;
        storeAddres.text = _para.storeAddress;
        product_Type.text = _para.picture_type;
        product_Material.text = _para.picture_material;
        // Width and height are shown in millimetres in that order, e.g. width 600 and height 800
        // give "宽600×高800 (mm)".
        product_Size.text = "宽" + _para.pictureWidth.ToString() + "×高" + _para.pictureHeight.ToString() + " (mm)";
        product_Description.text = _para.description;
        style_text.text = _para.style;
        store_phone_text.text = CallPhoneFunction.instance.getPhone(_para.store_phone, store_phone_btn);
        store_mobile_text.text = CallPhoneFunction.instance.getMobilePhone(_para.store_mobile, store_mobile_btn);
        icon_Image.sprite = null;
        StartCoroutine(loadProductImage());
    }
    /// <summary>
    /// 其他页面跳转的详情模式
    /// </summary>
    /// <param name="_para"></param>
    /// <param name="_icon_image"></param>
    public void Init(PicturePara _para, Sprite _icon_image)
    {
        if (_para == null)
        {
            Debug.Log("input _para is null!!!!");
            return;
        }
        picturePara = _para;
        icon_Image.sprite = _icon_image;
        product_Name.text = _para.pictureName;
        storeAddres.text = _para.storeAddress;
        store_phone_text.text = CallPhoneFunction.instance.getPhone(_para.store_phone, store_phone_btn);
        store_mobile_text.text = CallPhoneFunction.instance.getMobilePhone(_para.store_mobile, store_mobile_btn);
        likeNum.text = _para.favorite.ToString();
        Seller.text = _para.seller;
        product_Type.text = _para.picture_type;
        style_text.text = _para.style;
        product_Material.text = _para.picture_material;
        product_Size.text = "宽" + _para.pictureWidth.ToString() + "×高" + _para.pictureHeight.ToString() + " (mm)";
        product_Description.text = _para.description;
    }
    // 搜索的页面跳转进入详情的
    public void Init(PicturePara _para, Sprite _icon_image, CellView _cell)
    {
        Init(_para, _icon_image);
        cellView = _cell;
    }
    /// <summary>
    /// save product para
    /// </summary>
    public void saveProductPara()
    {
        addProductPara();
        UIManager.Instance.getInterfaceBack(MainUI.instance.Picture_Detail_UI);
    }
    /// <summary>
    /// Returns early, with a log, when there is no DBManager, no picturePara or no pictureId. A
    /// record already in the database only triggers the "already added" prompt. When
    /// savePictureInfo returns false, nothing further happens. On success it refreshes the count
    /// here and in a search cell, confirms the add, and passes the id and count to
    /// FurnitureSuitController.
    /// </summary>
    public void addProductPara()
    {
        if (DBManager.instance != null)
        {
            if (picturePara == null)
            {
                Debug.Log("picturepara is null!");
                return;
            }
            if (picturePara.pictureId != null)
            {
                Debug.Log("picture id : " + picturePara.pictureId);
            }
            else
            {
                Debug.Log("picturePara.pictureId is null!!");
                return;
            }
            Debug.Log("add picture para ProductDetails!" + picturePara.pictureId);
            if (DBManager.instance.HavePictureInfo(picturePara.pictureId))
            {
                if (MainUI.instance != null)
                {
                    MainUI.instance.confirmAlreadyAddToFavoritePrevious();
                }
            }
            else
            {
                if (DBManager.instance.savePictureInfo(picturePara))
                {
                    // The count is read after the save call, so the label shows whatever favorite
                    // holds at that point.
                    likeNum.text = picturePara.favorite.ToString();
                    if (cellView != null)
                    {
                        // Only a CellPictureSearch takes the new count; any other cell type is
                        // passed over without a log.
                        if (cellView is CellPictureSearch)
                        {
                            (cellView as CellPictureSearch).setFavoriteNum(picturePara.favorite, picturePara.pictureId);
                        }
                    }
                    Debug.Log("save picture para success!!!");
                    if (MainUI.instance != null)
                    {
                        MainUI.instance.confirmAddToFavorite();
                    }
                    FurnitureSuitController.staticUpdateData(picturePara.pictureId, picturePara.favorite);
                }
            }
        }
        else
        {
            Debug.Log("Local database not exist!");
        }
    }
    /// <summary>
    /// Looks for "&lt;path&gt;&lt;icon_name&gt;.jpg" on disk and loads it through a file URL. The
    /// sprite covers the whole texture with its pivot at the bottom-left corner. When the file is
    /// missing, the component hands itself to TextureLoad.DownloadImages, and nothing happens if
    /// there is no TextureLoad. Both branches end by waiting for the end of the frame.
    /// </summary>
    public IEnumerator loadProductImage()
    {
        string path = this.path + picturePara.icon_name + ".jpg";
        if (System.IO.File.Exists(path))
        {
            WWW w = new WWW("file:///" + this.path + picturePara.icon_name + ".jpg");
            yield return w;
            Texture2D texture = w.texture;
            icon_Image.type = Image.Type.Simple;
            icon_Image.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0, 0));
            w.Dispose();
        }
        else
        {
            if (TextureLoad.instance != null)
            {
                TextureLoad.instance.DownloadImages(this);
            }
        }
        yield return new WaitForEndOfFrame();
    }
    /// <summary>
    /// The AR view reads a ProductPara from SelectedCellManager.singleViewPara, so the picture is
    /// first copied into one with importPictureData. The view mode is set before gotoAR so that AR
    /// opens in single real view.
    /// </summary>
    public void viewARPicture()
    {
        Debug.Log("Inside ViewARPicture!");
        ProductPara _para = new ProductPara();
        _para.importPictureData(picturePara);
        SelectedCellManager.singleViewPara = _para;
        ARContent.currentARContentEnum = ARContentEnum.SingleRealView;
        if (ARUI.instance != null)
        {
            ARUI.instance.gotoAR(true);
        }
        else
        {
            Debug.LogError("Error,Can not find ARUI instance!");
        }
    }
    /// <summary>
    /// Each press flips the state. Showing moves the panel to the local origin over 0.6 s with
    /// OutQuad and turns the mask on. Hiding moves it to y = -2330 with InQuad and turns the mask
    /// off.
    /// </summary>
    public void ShowDetailUI()
    {
        ispictureshow = !ispictureshow;
        if (ispictureshow == true)
        {
            MainUI.instance.Search_Picture_detail_UI.transform.DOLocalMove(new Vector3(0f, 0f, 0f), 0.6f).SetEase(Ease.OutQuad);
            picturemask.gameObject.SetActive(true);

        }

        else
        {
            MainUI.instance.Search_Picture_detail_UI.transform.DOLocalMove(new Vector3(0f, -2330f, 0f), 0.6f).SetEase(Ease.InQuad);
            picturemask.gameObject.SetActive(false);
        }


    }
    /// <summary>
    /// Only acts when the panel is shown, so tapping the mask while it is hidden does nothing.
    /// </summary>
    public void HideDetailIUI()
    {

        if (ispictureshow == true)
        {
            ispictureshow = false;
            MainUI.instance.Search_Picture_detail_UI.transform.DOLocalMove(new Vector3(0f, -2330f, 0f), 0.6f).SetEase(Ease.InQuad);

            picturemask.gameObject.SetActive(false);
        }


    }
    /// <summary>
    /// Needs a pictureSearch component to have run Awake, because the dictionary indexer throws on
    /// a missing key. The if tests the entry with Unity's object truth check, so a destroyed
    /// component counts as absent. Returns true only when it actually closed an open panel.
    /// </summary>
    public static bool isHideDetailsUI()
    {
        if (PictureDetailsDict[PictureDetailsType.pictureSearch])
        {
            if (PictureDetailsDict[PictureDetailsType.pictureSearch].ispictureshow)
            {
                PictureDetailsDict[PictureDetailsType.pictureSearch].HideDetailIUI();
                return true;
            }
        }
        return false;
    }
}
