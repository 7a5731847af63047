/*
 * Controls a shortcut icon in the AR view. It works in one of three modes. An empty slot asks
 * ARInterface to add new furniture. A single-object slot clones a hidden template object. A model
 * slot follows a ModelInfo5 download. For a model, Update checks the download every third frame
 * and draws the remaining progress as an overlay fill. On the first frame the download is
 * finished, it places the model if the load action asked for one. The icon sprite comes from the
 * ModelInfo5 cache, a local file, a URL or TextureLoad. While the object is inactive, the load
 * waits for OnEnable, and reset returns the slot to empty.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using System.IO;

public class FurnitureIcon : MonoBehaviour
{

    public GameObject furniture;
    [SerializeField]
    public ModelInfo5 mModelInfo5;
    public Image frontground;

    private Button btn;
    public Image image;
    private Sprite add_sprite;

    /// <summary>
    /// Decides what a click does. The addFurnitureObject overloads set it, and reset clears it.
    /// </summary>
    public FurnitureStyle style = FurnitureStyle.Null;
    private bool isFurnitureVisible = false;
    private bool isAvaible = false;

    private int index = -1;
    /// <summary>
    /// Makes the downloaded branch of Update run once per assigned model.
    /// </summary>
    private bool finishdownload = false;
    string path;
    /// <summary>
    /// Set when an icon must load while the object is inactive. OnEnable then starts the load.
    /// </summary>
    private bool isWaitLoad = false;
    public enum FurnitureStyle { Null, SINGLE, MODELINFO };

    // Use this for initialization
    void Start()
    {
        path = StaticFunction.GetPersistentDataPath();
        btn = gameObject.GetComponent<Button>();
        btn.onClick.AddListener(ButtonOnClicked);
        frontground.gameObject.SetActive(false);

        if (image == null)
        {
            image = gameObject.GetComponent<Image>();
        }
        if (image != null)
        {
            add_sprite = image.sprite;//save it and re-set this sprite when cleanFurnitureIcons();
        }
    }

    void Update()
    {
        if (mModelInfo5 != null && mModelInfo5.downloadState != ModelInfo5.DownloadState.DownloadWithError)
        {
            // The checks run only when frameCount is a multiple of 3, for example on frames 300
            // and 303 but not 301.
            if (Time.frameCount % 3 == 0)
            {
                if (mModelInfo5.downloadState == ModelInfo5.DownloadState.Downloading)
                {
                    if (mModelInfo5.www != null)
                    {
                        frontground.gameObject.SetActive(true);
                        // The overlay shows the remaining part of the download. At progress 0.25,
                        // three quarters of it is still covered.
                        frontground.fillAmount = (1 - mModelInfo5.www.progress);
                    }
                }
                else if (mModelInfo5.downloadState == ModelInfo5.DownloadState.DownloadWithError)
                {
                    frontground.gameObject.SetActive(true);
                    frontground.fillAmount = 1;
                }
                else if (mModelInfo5.downloadState == ModelInfo5.DownloadState.NullModelName)
                {
                    frontground.gameObject.SetActive(true);
                    // A model with no name keeps the overlay full.
                    frontground.fillAmount = 1;
                }
                else if (mModelInfo5.downloadState == ModelInfo5.DownloadState.Downloaded && !finishdownload)
                {
                    // This branch runs only once per model. reset clears finishdownload, so the
                    // icon reused for another model places that one too.
                    finishdownload = true; //force to excute the "if" just once
                    frontground.gameObject.SetActive(false);
                    frontground.fillAmount = 1;

                    // Only LoadSingle places the model. LoadMultiple is only cleared, and both
                    // cases reset the action to Null.
                    if (mModelInfo5.loadingAction == ModelInfo5.LoadingActionEnum.LoadSingle)
                    {
                        createFurnitureFromModelInfo();
                        mModelInfo5.loadingAction = ModelInfo5.LoadingActionEnum.Null;
                    }
                    else if (mModelInfo5.loadingAction == ModelInfo5.LoadingActionEnum.LoadMultiple)
                    {
                        mModelInfo5.loadingAction = ModelInfo5.LoadingActionEnum.Null;
                    }
                }
            }
        }
    }

    private void ButtonOnClicked()
    {
        if (style == FurnitureStyle.Null)
        {
            ARInterface.instance.gobackAndAddNewFurniture();
        }
        if (style == FurnitureStyle.SINGLE)
        {
            if (furniture != null)
            {
                // The clone takes the template's parent and local scale. It is activated because
                // addFurnitureObject left the template inactive and Instantiate copies that state.
                GameObject clone = GameObject.Instantiate(furniture);
                clone.transform.parent = furniture.transform.parent;
                clone.SetActive(true);
                clone.transform.localScale = furniture.transform.localScale;
            }
        }
        else if (style == FurnitureStyle.MODELINFO)
        {
            Debug.Log("FurnitureStyle.ModelInfo");
            if (mModelInfo5 != null)
            {
                if (mModelInfo5.downloadState == ModelInfo5.DownloadState.NullModelName)
                {
                    ARInterface.DisplayNoticesForSeconds("没有实景数据，请联系商家！", 2);
                }
                else if (mModelInfo5.downloadState == ModelInfo5.DownloadState.Downloaded)
                {
                    Debug.Log("Product " + mModelInfo5.para.product_name + " is already downloaded!");
                    // A downloaded model is placed only while its grand_parent object is active.
                    if (mModelInfo5.grand_parent.activeSelf)
                    {
                        createFurnitureFromModelInfo();//let click the shortcut to load the fiel directly
                    }
                }
                else if (mModelInfo5.downloadState == ModelInfo5.DownloadState.DownloadWithError)
                {
                    // A failed download is started again when the icon is clicked.
                    mModelInfo5.startLoadingModelInfo();
                    ARInterface.DisplayNoticesForSeconds("数据同步错误，尝试重新载入", 1);
                }
                else if (mModelInfo5.downloadState == ModelInfo5.DownloadState.Downloading)
                { ARInterface.DisplayNoticesForSeconds("数据正在载入中", 1); }
            }
        }

    }

    /**
	 * 根据缓存数据取创建 家具
	 */
    public void createFurnitureFromModelInfo()
    {
        if (mModelInfo5 != null)
        {
            // Nothing is created until the model object exists, even when the download is marked
            // as finished.
            if (mModelInfo5.model_object != null)
            {
                mModelInfo5.createFurniture();
            }
        }
    }



    //re-set the icon into initial state with empty icon image
    public void reset()
    {
        mModelInfo5 = null;
        image.sprite = add_sprite;
        style = FurnitureStyle.Null;
        finishdownload = false;
    }

    public void OnEnable()
    {
        // StartCoroutine needs an active object, so a load requested while inactive is started
        // here.
        if (isWaitLoad)
        {
            StartCoroutine(loadIcon());
        }

    }
    public void OnDisable()
    {
        // The flag stays set after its OnEnable has loaded, and clearing it here stops later
        // re-enables from loading again.
        isWaitLoad = false;
    }

    //this function is user to create a furniture
    public void addFurnitureObject(ModelInfo5 _info5)
    {
        // Clears any pending load left by a model that was assigned earlier.
        isWaitLoad = false;
        Debug.Log("FurnitureIcon.addFurnitureObject");

        mModelInfo5 = _info5;
        style = FurnitureStyle.MODELINFO;
        if (_info5.sprite_icon == null)
        {
            // Loads at once only if the object is active in the hierarchy. Otherwise it defers the
            // load to OnEnable.
            if (gameObject.activeInHierarchy)
            {
                StartCoroutine(loadIcon());//load instantly
            }
            else
            {
                isWaitLoad = true;//will load later on;
            }
        }
        else
        {
            image.sprite = _info5.sprite_icon;
        }

    }

    public void addFurnitureObject(ModelInfo5 _info5, List<Vector3> _pos_list, List<Vector3> _rotation_list)
    {
        //nothing should be done here;
    }

    public void addFurnitureObject(GameObject _obj, Sprite _sprite)
    {
        if (image != null)
        {
            image.sprite = _sprite;
        }
        furniture = _obj;
        style = FurnitureStyle.SINGLE;

        // The original object stays hidden and is used only as the template that clicks clone.
        furniture.SetActive(false);
        isFurnitureVisible = false;
    }

    private void ChangeColor(Color color)
    {
        image = GetComponent<Image>();
        image.color = color;

    }

    public IEnumerator loadIcon()
    {
        Debug.Log("loadIcon!!!!!!!!!!!!!!!!!!!");
        // Only model slots load icons. For other styles this coroutine does nothing.
        if (style == FurnitureIcon.FurnitureStyle.MODELINFO)
        {
            if (image == null)
            {
                image = gameObject.GetComponent<Image>();
            }
            if (mModelInfo5.sprite_icon != null)//已经下载了缓存了Sprit 直接 取缓存
            {
                image.sprite = mModelInfo5.sprite_icon;
                image.type = Image.Type.Simple;
                Debug.Log("Get Image from ModelInfo Directly!");
            }
            else
            {
                //我不知道为什么不直接取item_url
                string url;
                if (mModelInfo5.para != null)
                {
                    if (mModelInfo5.para.icon_url != null)
                    {
                        url = mModelInfo5.para.icon_url; // 意思 是 如果这个家具 刚下载  Sprit还没有缓存可能是 直接取下载连接 但是还要经过Texture转化在处理
                    }
                    else
                    {
                        url = StaticFunctionList.getFurnitureIconAddr(mModelInfo5.modelname);
                    }
                }
                else
                {
                    url = StaticFunctionList.getFurnitureIconAddr(mModelInfo5.modelname);
                }
                Debug.Log("FurnitureIcon.loadicon  load image from url: " + url);
                // The cached file name is the product id followed by ".jpg". A model without para
                // has no cached file and loads its icon from the url computed above.
                string local_file = mModelInfo5.para != null ? path + mModelInfo5.para.product_id + ".jpg" : null;// 如果是第一次 那么file是空
                if (local_file == null || File.Exists(local_file))
                {
                    Debug.Log("File Exist local: " + local_file);
                    WWW www = new WWW(local_file == null ? url : "file:///" + local_file);
                    yield return www;
                    Texture2D tex = www.texture;
                    image.type = Image.Type.Simple;
                    // The sprite covers the whole texture, with its pivot at the bottom-left
                    // corner.
                    image.sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0, 0));// 关键地方 方法1 先是创建一个 Sprit 但是只dispose(tex);没干嘛
                    // Cached on the ModelInfo5, so later loads for this model take the sprite from
                    // there.
                    mModelInfo5.sprite_icon = image.sprite;
                    www.Dispose();
                }
                else
                {
                    // With no TextureLoad instance, the icon keeps its current sprite.
                    if (TextureLoad.instance != null)
                    {
                        TextureLoad.instance.DownloadImages(this);   // 关键 地方 方法二  具体 看TextureLoad 这里是缓存起来 要不然 每次加载会魔性  
                    }
                }
                yield return new WaitForEndOfFrame();
            }
        }
        yield return null;
    }
}
