/*
 * Builds a four-page banner carousel. Awake downloads and parses a list into _data, then starts
 * one image load for each page; each load also wires that page's button to a type-based click
 * handler. A drag on the element named sale_img moves the pivot. On release, the drag distance is
 * compared with a threshold to tween the pivot to a neighbouring page offset or snap it back.
 * currentPage is the shared state that the touch handler, AutoRoll and RollTexture update and that
 * MovePoint reads to place the indicator dot. AutoRoll is stopped when a drag starts and restarted
 * when it ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;         //注意！DoTween会用到这个命名空间  

using EnhancedScrollerDemos.MultipleCellTypesDemo;

/// <summary>  
/// 轮播控件功能类  
/// </summary>  
public class NewsRoll : MonoBehaviour
{
    /// <summary>
    /// Copy of currentPage, refreshed after every move. This class only writes it.
    /// </summary>
    public int page;
    public RectTransform point_Move;

    public RectTransform pivot;                       //滚动物体的title  
    /// <summary>
    /// Page index from 0 to 3. It picks the pivot offset (0, -1078, -2156, -3234) and the dot
    /// position.
    /// </summary>
    protected int currentPage;                       //记录 滚动物体的当前状态  
    protected float current_Offest_X;                //记录滚动物体离开x的偏移量  
    protected float start_Pivot_X;                   //滚动物体开始滑动的位置  
    protected float moving_Pivot_X;                  //滚动物体滑动中的位置  
    protected float end_Pivot_X;                     //滚动物体结束+的位置  
    protected float moveDistance;                    //滚动物体的结束跟开始的x轴距离  
    /// <summary>
    /// Drag distance in local units needed to change page. Awake sets it to 200.
    /// </summary>
    protected int thresholdValue;                   //移动的过渡值  
    private bool isHua;                             //是否是滑动  
    public Transform[] mImage;

    private List<Data> _data;

    /// <summary>
    /// A value of -1 means no finger is tracked. Only the first finger to touch sale_img is
    /// recorded; later touches are ignored until that finger is released.
    /// </summary>
    protected int fingerId = -1;                      //多点触碰   

    /// <summary>
    /// Set when a tracked drag starts. Touch up then restarts AutoRoll once and clears this flag,
    /// so a release without a recorded drag does not start a second loop.
    /// </summary>
    private bool isSlide;


    // Use this for initialization  
    void Start()
    {

    }

    void Awake()
    {
        thresholdValue = 200;
        point_Move.parent.gameObject.SetActive(true);

        _data = new List<Data>();

        // The download starts in Awake, so the banner begins loading as soon as the object exists.
        StartCoroutine(LoadData(StaticFunctionList.GethomePageRoll_url()));
    }
    IEnumerator LoadData(string url)
    {
        var www = new WWW(url);
        yield return www;
        // On a request error nothing is parsed, so every page keeps its existing sprite and has no
        // click listener.
        if (www.error != null)
        {
            Debug.Log("error");
            Debug.Log("www.error===" + www.error);
        }
        else
        {
            // Waits for the parse coroutine to finish filling _data before Count is read below.
            yield return StartCoroutine(JsonParse.GetFurnitureSuitDataFromUrl(_data, www.text.Trim()));
            // At most four pages are built, matching the four hard-coded page offsets and dot
            // positions; with fewer parsed items only those pages are filled.
            for (int i = 0; i < 4 && i < _data.Count; i++)
            {
                StartCoroutine(Load(i, _data[i]));
            }
        }
        www.Dispose();
    }
    public enum ImageType
    {
        furnitureSuit,
        picture,
        product,
        none
    }
    /// <summary>
    /// Bundles the image, button, kind and data for one page. The instance is not kept; the click
    /// listener added through mButton is what remains on the button.
    /// </summary>
    public class RollImage
    {
        public Button mButton;
        private ImageType mImageType = ImageType.none;
        private Data mData = null;
        private Image image = null;
        public RollImage(Image _image, Button _button, ImageType _imageType, Data _data)
        {
            image = _image;
            mImageType = _imageType;
            mButton = _button;
            mData = _data;
        }
    }

    IEnumerator Load(int i, Data mData)
    {
        var imageType = new ImageType();

        imageType = ImageType.none;

        var image = mImage[i].GetComponent<Image>();
        var button = mImage[i].GetComponent<Button>();

        // The kind comes from the runtime type of mData, and any type other than ProductData or
        // PictureData is handled as a furniture suit.
        if (mData is ProductData)
        {
            imageType = ImageType.product;
        }
        else if (mData is PictureData)
        {
            imageType = ImageType.picture;
        }
        else
        {
            imageType = ImageType.furnitureSuit;
        }

        switch (imageType)
        {
            case ImageType.furnitureSuit:
                // _data[i] is the same object that was passed in as mData, so this cast matches
                // the type test above.
                var furnitureSuitData = _data[i] as FurnitureSuitData;
                var suitRoll = new RollImage(image, button, ImageType.furnitureSuit, furnitureSuitData);
                suitRoll.mButton.onClick.AddListener(() => ClickFuc(furnitureSuitData));
                yield return StartCoroutine(loadProductImage(furnitureSuitData.para.productIcon_url, image));//加载图片 
                break;
            case ImageType.picture:
                var pictureData = _data[i] as PictureData;
                var pictureRoll = new RollImage(image, button, ImageType.picture, pictureData);
                pictureRoll.mButton.onClick.AddListener(() => ClickFuc(pictureData));
                // A banner image is used first when one is set. Otherwise the plain picture URL is
                // used, and the break inside the if keeps the second load from running.
                if (pictureData.para.picturebannerImage != null)
                {
                    yield return StartCoroutine(loadProductImage(pictureData.para.picturebannerImage, image));//加载图片
                    break;
                }
                yield return StartCoroutine(loadProductImage(pictureData.para.pictureUrl, image));//加载图片
                break;
            case ImageType.product:
                var productData = _data[i] as ProductData;
                var productRoll = new RollImage(image, button, ImageType.product, productData);
                productRoll.mButton.onClick.AddListener(() => ClickFuc(productData));
                if (productData.para.productbannerImage != null)
                {
                    yield return StartCoroutine(loadProductImage(productData.para.productbannerImage, image));//加载图片 
                    break;
                }
                yield return StartCoroutine(loadProductImage(productData.para.icon_url, image));//加载图片 
                break;
            default:
                break;
        }
        yield return null;
    }
    /// <summary>
    /// Only logs a message chosen by the data's runtime type. It uses the same order of type tests
    /// as Load.
    /// </summary>
    public void ClickFuc(Data _data)
    {
        if (_data is ProductData)
        {
            Debug.Log("跳转到家具详情");
        }
        else if (_data is PictureData)
        {
            Debug.Log("跳转到壁画详情");
        }
        else
        {
            Debug.Log("跳转到瞄家居详情");
        }
    }
    /// <summary>
    /// Polls the request every spanTime seconds and adds spanTime to mDownTime each time. Once the
    /// total exceeds overTime, it disposes the request and leaves the loop.
    /// </summary>
    IEnumerator loadProductImage(string url, Image _image)
    {
        float mDownTime = 0;
        bool isDownLoadError = false;
        WWW iamge = new WWW(url);

        while (!iamge.isDone)
        {
            if (mDownTime > StaticFunctionList.overTime)
            {
                iamge.Dispose();
                break;
            }
            mDownTime += StaticFunctionList.spanTime;
            yield return new WaitForSeconds(StaticFunctionList.spanTime);
        }
        // A failed download shows the failure sprite loaded from Resources.
        if (iamge.error != null)
        {
            iamge.Dispose();
            _image.sprite = Resources.Load<Sprite>("shibai");
            // isDownLoadError belongs to this download alone, so a failed image does not keep the
            // other pages' images from being drawn.
            isDownLoadError = true;
        }
        // After a timeout the request may not be done, so no sprite is built and the image keeps
        // its current sprite.
        if (!isDownLoadError && iamge.isDone)
        {
            var texture = iamge.texture;
            _image.type = Image.Type.Simple;
            // Uses the whole texture as the sprite, with the pivot at the bottom-left corner.
            _image.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2());
        }

        yield return null;
    }
    /// <summary>  
    /// 滑动开始事件  
    /// </summary>  
    public void On_TouchStart(Gesture gesture)
    {
        if (gesture.pickedUIElement == null)
        {
            return;
        }
        // Only drags that start on the element named sale_img move the carousel. Other UI elements
        // and touches that hit no UI are ignored.
        if (gesture.pickedUIElement.name == "sale_img")
        {
            if (fingerId == -1)
            {
                fingerId = gesture.fingerIndex;

                //记录开始滑动时候滚动物体的初始位置的x  
                start_Pivot_X = pivot.localPosition.x;
                isSlide = true;
                // The string overload is required because AutoRoll is started by name, and a
                // coroutine started that way can only be stopped by name.
                StopCoroutine("AutoRoll");
            }

        }
    }

    /// <summary>  
    /// 滑动结束事件  
    /// </summary>  
    public void On_TouchUp(Gesture gesture)
    {
        // 多点触控没有处理  
        if (fingerId == gesture.fingerIndex)
        {
            fingerId = -1;
        }

        end_Pivot_X = pivot.localPosition.x;
        // A negative distance means a leftward drag, which goes to the next page. For example, on
        // page 1 a drag from -1078 to -1350 gives -272, which is at most -200, so the pivot tweens
        // to -2156 and currentPage becomes 2.
        moveDistance = end_Pivot_X - start_Pivot_X;

        //这里开始进行判断是否跳转到另一个Title  
        switch (currentPage)
        {
            case 0:
                // Page 0 has no previous page, so any drag that does not pass the threshold to the
                // left snaps back to 0.
                if (moveDistance < -thresholdValue)
                {
                    if (currentPage == 0)   //设定上下限  
                    {
                        pivot.transform.DOLocalMove(new Vector3(-1078, 0, 0), 0.5f).SetEase(Ease.OutQuad).SetLoops(1);
                        currentPage++;
                    }
                }
                else
                {
                    pivot.transform.DOLocalMove(new Vector3(0, 0, 0), 0.5f).SetEase(Ease.OutQuad).SetLoops(1);
                }
                break;
            case 1:

                if (moveDistance <= -thresholdValue)
                {
                    pivot.transform.DOLocalMove(new Vector3(-2156, 0, 0), 0.5f).SetEase(Ease.OutQuad).SetLoops(1);
                    currentPage++;
                }
                else if (moveDistance < 0 && moveDistance > -thresholdValue)
                {
                    pivot.transform.DOLocalMove(new Vector3(-1078, 0, 0), 0.5f).SetEase(Ease.OutQuad).SetLoops(1);
                }
                else if (moveDistance > thresholdValue)
                {
                    pivot.transform.DOLocalMove(new Vector3(0, 0, 0), 0.5f).SetEase(Ease.OutQuad).SetLoops(1);
                    currentPage--;
                }
                else
                {
                    // Reached for a rightward drag of up to 200 (0 to 200 inclusive): the pivot
                    // snaps back to page 1's offset.
                    pivot.transform.DOLocalMove(new Vector3(-1078, 0, 0), 0.5f).SetEase(Ease.OutQuad).SetLoops(1);
                }
                break;
            case 2:

                if (moveDistance <= -thresholdValue)
                {
                    pivot.transform.DOLocalMove(new Vector3(-3234, 0, 0), 0.5f).SetEase(Ease.OutQuad).SetLoops(1);
                    currentPage++;
                }
                else if (moveDistance < 0 && moveDistance > -thresholdValue)
                {
                    pivot.transform.DOLocalMove(new Vector3(-2156, 0, 0), 0.5f).SetEase(Ease.OutQuad).SetLoops(1);
                }
                else if (moveDistance > thresholdValue)
                {
                    pivot.transform.DOLocalMove(new Vector3(-1078, 0, 0), 0.5f).SetEase(Ease.OutQuad).SetLoops(1);
                    currentPage--;
                }
                else
                {
                    pivot.transform.DOLocalMove(new Vector3(-2156, 0, 0), 0.5f).SetEase(Ease.OutQuad).SetLoops(1);
                }
                break;
            case 3:

                // Page 3 is the last page, so only a rightward drag past the threshold moves back
                // a page; everything else snaps back to -3234.
                if (moveDistance > thresholdValue)
                {
                    pivot.transform.DOLocalMove(new Vector3(-2156, 0, 0), 0.5f).SetEase(Ease.OutQuad).SetLoops(1);
                    currentPage--;
                }
                else
                {
                    pivot.transform.DOLocalMove(new Vector3(-3234, 0, 0), 0.5f).SetEase(Ease.OutQuad).SetLoops(1);
                }
                break;
            default:

                break;
        }
        page = currentPage;
        // The dot is moved from the page computed above, before the tween finishes.
        MovePoint();
        if (isSlide)
        {
            StartCoroutine("AutoRoll");
            isSlide = false;
        }
        isHua = false;
        Debug.Log("滑动结束" + isHua);
    }

    IEnumerator AutoRoll()
    {
        while (true)
        {
            // Advances one page every 4 seconds, wrapping from page 3 (or the last filled page)
            // back to 0.
            yield return new WaitForSeconds(4);
            RollTexture(currentPage + 1 < _data.Count ? currentPage : 3);
        }
    }
    /// <summary>  
    /// 图片滚动  
    /// </summary>  
    private void RollTexture(int _currentPage)
    {
        // Offsets step by 1078 per page. Case 3 wraps the pivot to 0 and resets currentPage to 0
        // rather than incrementing it.
        switch (_currentPage)
        {
            case 0:
                pivot.transform.DOLocalMove(new Vector3(-1078, 0, 0), 0.5f).SetEase(Ease.OutQuad).SetLoops(1);
                currentPage++;
                break;
            case 1:
                pivot.transform.DOLocalMove(new Vector3(-2156, 0, 0), 0.5f).SetEase(Ease.OutQuad).SetLoops(1);
                currentPage++;
                break;
            case 2:
                pivot.transform.DOLocalMove(new Vector3(-3234, 0, 0), 0.5f).SetEase(Ease.OutQuad).SetLoops(1);
                currentPage++;
                break;
            case 3:
                pivot.transform.DOLocalMove(new Vector3(0, 0, 0), 0.5f).SetEase(Ease.OutQuad).SetLoops(1);
                currentPage = 0;
                break;
            default:
                break;
        }
        page = currentPage;
        MovePoint();
    }
    /// <summary>
    /// 移动轮播的点
    /// </summary>
    private void MovePoint()
    {
        // Dot x is -60 + 40 × page, with y fixed at -370. For example, page 2 gives (20, -370).
        // Out-of-range pages leave the dot where it is.
        switch (currentPage)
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
}
