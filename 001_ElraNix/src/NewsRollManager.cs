/*
 * Runs a banner carousel of up to four pages. On enable it fetches a JSON list, sizes the page
 * count to it, and loads each page's image into its mImage slot, with a click handler that opens
 * the matching detail screen. The pages sit side by side under pivot, and showing page k tweens
 * pivot to x = 1080 × (1.5 − k). AutoRoll advances one page every four seconds, while a drag stops
 * it, steps one page toward the drag and restarts it. Both paths share index and max_index, and
 * point_Move marks the current page among the visible dots.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using EnhancedScrollerDemos.MultipleCellTypesDemo;
using DG.Tweening;

public class NewsRollManager : MonoBehaviour, IBeginDragHandler, IEndDragHandler, IDragHandler
{
    private ScrollRect scrollRect;
    public RectTransform pivot;//做动画的 pivot
    public RectTransform point_Move = null;//移动点
    [SerializeField]
    GameObject[] pointList;//背景图对应的指示点

    /// <summary>
    /// 滚动图对应的位置序列
    /// </summary>
    private float[] pageArray = new float[] { 0F, 0.33333F, 0.66666F, 1F };

    /// <summary>
    /// Page the next auto-roll tick animates to; after a drag it holds the page already shown. It
    /// stays within 0 to max_index − 1.
    /// </summary>
    public int index = 0;//索引
    public Transform[] mImage;
    private List<Data> _data;


    //储存拖动的初始位置
    private Vector2 startPos;
    //水平移动的目标值
    private float targetHorizontalPosition = 0;
    //是否启用插值运算
    private bool isDraging = false;

    /// <summary>
    /// Set to Downloaded once the list is parsed, then overwritten by each image load as it
    /// finishes; any value other than Downloaded makes the next OnEnable fetch the list again.
    /// </summary>
    public DownloadState Roll_icon_load = DownloadState.NotStart;
    /// <summary>
    /// Number of pages in use, min(item count, 4), staying 1 when the list is empty or the request
    /// fails. For example, 6 items give 4 and 2 items give 2.
    /// </summary>
    private int max_index = 1;
 
    public enum ImageType
    {
        furnitureSuit,
        picture,
        product,
        none
    }
    /// <summary>
    /// Groups the image, button, item and kind of one slot while Load wires its click handler.
    /// </summary>
    public class RollImage
    {
        public Button mButton;
        private ImageType mImageType= ImageType.none;
        private Data mData= null;
        private Image image = null;
        public RollImage(Image _image,Button _button, ImageType _imageType, Data _data)
        {
            image = _image;
            mImageType = _imageType;
            mButton = _button;
            mData = _data;
        }
    }

    private void OnEnable()
    {
        // AutoRoll is started by name so that OnBeginDrag can stop it with
        // StopCoroutine("AutoRoll"); Unity stops only string-started coroutines that way.
        StartCoroutine("AutoRoll");
        scrollRect = GetComponent<ScrollRect>();
        // _data is replaced on every enable, before LoadData fills it.
        _data = new List<Data>();
       
        if (Roll_icon_load != DownloadState.Downloaded)
        {
            StartCoroutine(LoadData(StaticFunctionList.GethomePageRoll_url()));
        }
      
    }
    // Use this for initialization
    void Start()
    {
         // Shows one dot before any data arrives, since max_index starts at 1.
         setPoints(max_index);
    }
    public void OnDisable()
    {
    }
    //
    private IEnumerator LoadData(string url)
    {
        // Waits for the list request, fills _data, sets max_index and the dots, and starts one
        // image load per page. On a request error nothing else changes and Roll_icon_load keeps
        // its value.
        WWW www = new WWW(url);

        yield return www;
        if (www.error != null)
        {
            Debug.Log("www.error===" + www.error);
        }
        else
        {
            Debug.Log(" rollImage -www.text==>"+ www.text);
            // Waiting on the parser coroutine makes _data complete before it is counted.
            yield return StartCoroutine(JsonParse.GetFurnitureSuitDataFromUrl(_data, www.text.Trim(),null,false));
            if (_data != null)
            {
                if (_data.Count >= 4)
                {
                    max_index = 4;
                }
                else if (_data.Count != 0)
                {
                    max_index = _data.Count;
                }
            }
            setPoints(max_index);
            for (int i = 0;i< max_index && i < _data.Count;i++)
            {
                // Image loads start only while the state is still NotStart.
                if(Roll_icon_load== DownloadState.NotStart)
                {
                    StartCoroutine(Load(i, _data[i]));
                }
            }
            // Set after the loads are started, so each image coroutine that finishes later
            // overwrites it with its own result.
            Roll_icon_load = DownloadState.Downloaded;
        }
        www.Dispose();
    }
    //
    IEnumerator Load(int i, Data mData)
    {
        // Picks the slot kind from mData's runtime type: ProductData, PictureData, and anything
        // else as a furniture suit. Each case wires the slot's button to ClickFuc with the item
        // and starts its image download. The lambda reads _image.sprite at click time, so it
        // passes whatever sprite has loaded by then.
        ImageType _imageType = ImageType.none;
        Image _image = mImage[i].GetComponent<Image>();
        Button mButton = mImage[i].GetComponent<Button>();
        if (mData is ProductData)
        {
            _imageType = ImageType.product;
        }
        else if (mData is PictureData)
        {
            _imageType = ImageType.picture;
        }
        else//其余都按家具套装处理
        {
            _imageType = ImageType.furnitureSuit;
        }
        switch (_imageType)
        {
            case ImageType.furnitureSuit:
                FurnitureSuitData furnitureSuitData = _data[i] as FurnitureSuitData;
                RollImage rollSuit = new RollImage(_image, mButton, ImageType.furnitureSuit, furnitureSuitData);
                rollSuit.mButton.onClick.AddListener(() =>
                {
                    ClickFuc(furnitureSuitData, _image.sprite);
                });
                // Furniture suits always use the product icon URL, with no banner choice.
                StartCoroutine(loadProductImage(furnitureSuitData.para.productIcon_url, _image));
                break;
            case ImageType.picture:
                PictureData pictureData = _data[i] as PictureData;

                RollImage rollImage = new RollImage(_image, mButton, ImageType.picture, pictureData);
                rollImage.mButton.onClick.AddListener(() =>
                {
                    ClickFuc(pictureData, _image.sprite);
                });
                // Pictures and products prefer the banner image and fall back only when the banner
                // URL is null: a picture to pictureUrl, a product to icon_url.
                if (pictureData.para.picturebannerImage != null)
                {
                    StartCoroutine(loadProductImage(pictureData.para.picturebannerImage, _image));
                }
                else
                {
                    StartCoroutine(loadProductImage(pictureData.para.pictureUrl, _image));
                }
                break;
            case ImageType.product:
                ProductData productData = _data[i] as ProductData;

                RollImage rollProduct = new RollImage(_image, mButton, ImageType.product, productData);
                rollProduct.mButton.onClick.AddListener(() =>
                {
                    ClickFuc(productData, _image.sprite);
                });
                if (productData.para.productbannerImage != null)
                {
                    StartCoroutine(loadProductImage(productData.para.productbannerImage, _image));
                }
                else
                {
                    StartCoroutine(loadProductImage(productData.para.icon_url, _image));
                }
                break;
            default:
                break;
        }
        yield return null;
    }
    /// <summary>
    /// Routes a click by item type. Products open the product detail screen and initialise its
    /// productScan view with the item's para; pictures do the same with the picture detail screen;
    /// other items are only logged.
    /// </summary>
    public void ClickFuc(Data _data, Sprite _sprite)
    {
        if (_data is ProductData)
        {
            UIManager.Instance.SetInterfaceForward(MainUI.instance.Product_Detail_UI, false);
            ProductDetails.productDetailsDict[ProductDetails.ProductDetailsType.productScan].Init((_data as ProductData).para);

            Debug.Log("跳转到家具详情");
        }
        else if(_data is PictureData)
        {
            UIManager.Instance.SetInterfaceForward(MainUI.instance.Picture_Detail_UI, false);
            PictureDetails.PictureDetailsDict[PictureDetails.PictureDetailsType.pictureScan].Init((_data as PictureData).para);

            Debug.Log("跳转到壁画详情");
        }
       
        else
        {
            Debug.Log("跳转到瞄家居详情");
        }
       
    }

    IEnumerator loadProductImage(string url, Image _image)
    {
        // Polls every spanTime seconds, adding spanTime to overTime, and gives up once the total
        // exceeds StaticFunctionList.overTime. For example, if spanTime were 0.5 and overTime 10,
        // the loop would wait 21 times and then dispose the request.
        float overTime = 0;
        WWW www = new WWW(url);
        while (!www.isDone)
        {
            if (overTime > StaticFunctionList.overTime)//超时后关闭等待协程
            {
                www.Dispose();
                break;
            }
            overTime = overTime + StaticFunctionList.spanTime;
            yield return new WaitForSeconds(StaticFunctionList.spanTime);
        }
        // An error shows the fallback sprite from Resources and marks the load failed.
        if (www.error != null)
        {
            Debug.Log("错误:" + www.error);
            www.Dispose();
            _image.sprite = Resources.Load<Sprite>("shibai");///无图片，则显示默认图片
            Roll_icon_load = DownloadState.DownloadError;
        }
        if (www.isDone)
        {
            Texture2D texture = www.texture;
            // A decoded texture of exactly 8×8 counts as a failed image and gets the same fallback
            // sprite.
            if (texture.width == 8 && texture.height == 8)
            {
                _image.sprite = Resources.Load<Sprite>("shibai");
                www.Dispose();
                Roll_icon_load = DownloadState.DownloadError;
            }
            else
            {
                // Simple type shows the whole texture; the sprite covers the full texture with its
                // pivot at the bottom-left corner.
                _image.type = Image.Type.Simple;
                _image.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0, 0));
                Roll_icon_load = DownloadState.Downloaded;
                www.Dispose();
            }

        }
        yield return null;

    }
    //处理拖动事件：调整图片的大小和位置
    public void OnBeginDrag(PointerEventData eventData)
    {
        //停止协程移动图片
        isDraging = true;
        // Pausing auto-roll keeps it from tweening pivot while the finger is moving the strip.
        StopCoroutine("AutoRoll");
        //记录开始拖动的坐标
        startPos = eventData.position;
    }

    //拖动
    public void OnDrag(PointerEventData eventData)
    {

        // ±1620 (1080 × 1.5) are the pivot positions of the first and fourth pages. Past either
        // one the ScrollRect is switched off, so the strip stops following the drag, and OnEndDrag
        // switches it back on.
        if (pivot.localPosition.x > 1080 * 1.5)
        {
            scrollRect.enabled = false;
        }

        if (pivot.localPosition.x < -1080 * 1.5)
        {
            scrollRect.enabled = false;
        }

    }

    //拖动结束
    public void OnEndDrag(PointerEventData eventData)
    {
        //获取拖动方向（向左还是右）
        if (eventData.position.x > startPos.x)
        {
            // A drag to the right goes back a page, and any other drag, including one with no
            // horizontal movement, goes forward; the step stops at 0 and 3.
            if (index != 0)
            index--;

        }
        else
        {
            if (index != 3)
            index++;
        }
        // Caps index at the last loaded page. For example, with max_index 2, dragging left from
        // page 1 gives index 2, which is cut back to 1, so pivot stays on page 1.
        if (index >= max_index)
        {
            index = max_index-1;
        }
        // Page k tweens pivot to x = 1080 × (1.5 − k), that is 1620, 540, −540 or −1620, at y −8,
        // over 0.5 s with OutQuad.
        switch (index)
        {
            case 0:
                pivot.transform.DOLocalMove(new Vector3(1080 * 1.5F, -8, 0), 0.5F).SetEase(Ease.OutQuad).SetLoops(1);
                break;
            case 1:
                pivot.transform.DOLocalMove(new Vector3(1080 * 0.5F, -8, 0), 0.5F).SetEase(Ease.OutQuad).SetLoops(1);
                break;
            case 2:
                pivot.transform.DOLocalMove(new Vector3(-1080 * 0.5F, -8, 0), 0.5F).SetEase(Ease.OutQuad).SetLoops(1);
                break;
            case 3:
                pivot.transform.DOLocalMove(new Vector3(-1080 * 1.5F, -8, 0), 0.5F).SetEase(Ease.OutQuad).SetLoops(1);
                break;
            default:
                break;
        }
        MovePoint(index);

        // The restarted AutoRoll begins with its full four-second wait, so a drag delays the next
        // automatic step.
        scrollRect.enabled = true;
        //拖动结束后重新自动滚动
        StartCoroutine("AutoRoll");
    }



    /// <summary>
    /// 用协程做自动滚动
    /// </summary>
    /// <returns></returns>
    IEnumerator AutoRoll()
    {
        // The first wait keeps the opening page on screen for four seconds; each later tick shows
        // the page in index and advances it.
        yield return new WaitForSeconds(4);
        while (true)
        {
            RollTexture(index);
            yield return new WaitForSeconds(4);
        }

    }
    /// <summary>
    /// Moves the dot and pivot to _currentPage, then advances index to the next tick's page,
    /// wrapping to 0 after page 3 or after the last loaded page. With max_index 3, ticks show pages
    /// 0, 1 and 2, and index goes to 1, to 2, then to 3, which wraps to 0. After a drag, index is
    /// the page already shown, so the next tick re-targets it and only the one after moves on.
    /// </summary>
    private void RollTexture(int _currentPage)
    {
        MovePoint(index);

        switch (_currentPage)
        {
            case 0:
                Debug.Log("DoLoveMove 0");
                pivot.transform.DOLocalMove(new Vector3(1080 * 1.5F, -8, 0), 0.5F).SetEase(Ease.OutQuad).SetLoops(1);
                index++;
                break;
            case 1:
                Debug.Log("DoLoveMove 1");
                pivot.transform.DOLocalMove(new Vector3(1080 * 0.5F, -8, 0), 0.5F).SetEase(Ease.OutQuad).SetLoops(1);
                index++;
                break;
            case 2:
                Debug.Log("DoLoveMove 2");
                pivot.transform.DOLocalMove(new Vector3(-1080 * 0.5F, -8, 0), 0.5F).SetEase(Ease.OutQuad).SetLoops(1);
                index++;
                break;
            case 3:
                Debug.Log("DoLoveMove 3");
                // This case passes snapping true, so the tween rounds positions to whole units.
                pivot.transform.DOLocalMove(new Vector3(-1080 * 1.5F, -8, 0), 0.5F, true).SetEase(Ease.OutQuad).SetLoops(1);
                index = 0;
                break;
            default:
                break;
        }
        //少于四张图时，最后一张之后回到第一张
        if (index >= max_index)
        {
            index = 0;
        }
    }
    /// <summary>
    /// Places the moving dot over indicator k at x = −60 + 40k, y −370; indices outside 0–3 leave
    /// it where it is.
    /// </summary>
    private void MovePoint(int _index)
    {
        switch (_index)
        {
            case 0:
                point_Move.localPosition = new Vector2(-60, -370);
                break;
            case 1:
                point_Move.localPosition = new Vector2(-20, -370);
                break;
            case 2:
                point_Move.localPosition = new Vector2(20, -370);
                break;
            case 3:
                point_Move.localPosition = new Vector2(60, -370);
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Shows the first _num dots and hides the rest, with _num capped at the dot count; a null
    /// pointList does nothing. For example, _num 2 with four dots shows dots 0 and 1 and hides 2
    /// and 3.
    /// </summary>
    void setPoints(int _num)//指示点
    {
        if (pointList != null)
        {
            if (_num > pointList.Length)
            {
                _num = pointList.Length;
            }
            for (int i = 0; i < _num; i++)
            {
                pointList[i].SetActive(true);
            }
            for (int j = _num; j < pointList.Length; j++)
            {
                pointList[j].SetActive(false);
            }
        }
    }

}
