/*
 * A recyclable banner cell that shows the banner image of the product or picture wrapped in a
 * SingleHotBannerData and opens that item's detail screen when tapped. loadData stores the data,
 * takes the cell identifier and banner URL from the wrapped item and asks TextureLoad to download
 * the image. SetImage turns a texture into a sprite and marks the view as loaded. A tap reads the
 * same stored data to choose the detail screen.
 */
using EnhancedScrollerDemos.MultipleCellTypesDemo;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class HotBannerView : CellView,IPointerClickHandler
{
    /// <summary>
    /// Declared but not assigned in this class.
    /// </summary>
    private Sprite icon_sprite;

    private SingleHotBannerData _hotbannerdata;

    private Image _image;

    public bool isDataLoaded = false;

    /// <summary>
    /// isDataLoaded becomes true only after an image is set; a view keeps its banner for the same
    /// data, and a recycled view given other data loads that banner.
    /// </summary>
    public override void SetData(Data data)
    {
        if (!isDataLoaded || data != _data)
        {
            loadData(data);
        }
    }

    /// <summary>
    /// Same check as SetData; _index is not used.
    /// </summary>
    public void setData(Data data, string _index)
    {
        if (!isDataLoaded || data != _data)
        {
            loadData(data);
        }
    }
    void loadData(Data data)
    {
        Debug.Log("Load Data!!!");
        _data = data;
        // The "as" cast gives null for data that is not a SingleHotBannerData.
        _hotbannerdata = _data as SingleHotBannerData;
        // Stays null for FurnitureSuitData, so no download is requested.
        string url = null;
        if (_hotbannerdata._data is ProductData)
        {
            cellIdentifier = (_hotbannerdata._data as ProductData).para.product_id;
            url=(_hotbannerdata._data as ProductData).para.productbannerImage;
         }
        else if (_hotbannerdata._data is PictureData)
        {
            cellIdentifier = (_hotbannerdata._data as PictureData).para.pictureId;
            url = (_hotbannerdata._data as PictureData).para.picturebannerImage;
        }
        else if (_hotbannerdata._data is FurnitureSuitData)
        {
            Debug.Log("_hotbannerdata is FurnitureSuitData");
        }
        if (data is SingleHotBannerData)
        {
            Debug.Log("HotBannerView Set inside HotBannerView!!!");
        }
        // If no TextureLoad instance exists, no image is requested and isDataLoaded stays false,
        // so the next SetData tries again.
        if (TextureLoad.instance != null)
        {
            TextureLoad.instance.DownloadHotBanner(this, url);
        }
    }
    public void SetImage(Texture2D _texture)
    {
        // Looked up on each call; without an Image the texture is ignored and the view still
        // counts as not loaded.
        _image = GetComponent<Image>();

        if (_image != null)
        {
            // The sprite covers the whole texture, and its pivot is at the bottom-left corner.
            _image.sprite = Sprite.Create(_texture, new Rect(0, 0, _texture.width, _texture.height), new Vector2(0f, 0f));
            isDataLoaded = true;
        }

    }

    public void OnPointerClick(PointerEventData eventData)
    {
        {
            // The null check only logs; the product branch below still uses this entry.
            if (ProductDetails.productDetailsDict[ProductDetails.ProductDetailsType.productScan] == null)
            {
                Debug.Log("ProductDetails.productDetailsDict[ProductDetails.ProductDetailsType.productScan] not exist!");
            }
            if (_hotbannerdata._data is ProductData)
            {
                UIManager.Instance.SetInterfaceForward(MainUI.instance.Product_Detail_UI, false);
               ProductDetails.productDetailsDict[ProductDetails.ProductDetailsType.productScan].Init((_hotbannerdata._data as ProductData).para);
                Debug.Log("跳转到家具详情");
            }
            else if(_hotbannerdata._data is PictureData)
            {
                UIManager.Instance.SetInterfaceForward(MainUI.instance.Picture_Detail_UI, false);
                PictureDetails.PictureDetailsDict[PictureDetails.PictureDetailsType.pictureScan].Init((_hotbannerdata._data as PictureData).para);
                Debug.Log("跳转到壁画详情");
            }
            else
            {
                // Furniture-suit banners only log and open no screen.
                Debug.Log("跳转到瞄家居详情");
            }
        }

    }

}
