/*
 * Tracks one product's 3D model or picture: its size in millimetres, its download state and a
 * GameObject hierarchy of grand_parent, then parent_object, then model_object plus the measuring
 * plane size_object. A constructor builds parent_object, and setMeasureObject must run before any
 * loading path finishes, because those paths hide size_object without a null check.
 * startLoadingModelInfo or startLoadingPicture hands the instance to ModelManager5, and one of the
 * download coroutines then fills model_object and binds a SubInstanceInfo to parent_object.
 * Instances sharing a unique model name share one bundle download through ModelManager5's
 * dictionary. Placed copies are made by createFurniture and tracked in clone_objs until they are
 * removed or destroyed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using EnhancedUI.EnhancedScroller;
using EnhancedScrollerDemos.MultipleCellTypesDemo;
using UnityEngine;
using Object = UnityEngine.Object;

public class ModelInfo5
{
    private string url;//下载地址

    /// <summary>
    /// Also the asset name requested from the downloaded bundle and the name given to
    /// parent_object.
    /// </summary>
    public string modelname;//模型名称

    private int version;//版本

    /// <summary>
    /// The product constructors multiply product_width by 10 to get this value, so product_width 60
    /// gives 600.
    /// </summary>
    public float width;//宽度 mm

    public float length;//长度 mm

    private float height;

    [SerializeField]
    public DownloadState downloadState = DownloadState.Notstart;//下载状态

    public List<string> subModels;
    public List<string> subAnimations;
    /// <summary>
    /// Alternating entries: an even index holds a position and the next odd index holds its
    /// rotation. createFurnitures consumes it.
    /// </summary>
    public List<Vector3> loadingObjList;

    /// <summary>
    /// The root for parent_object. It stays null when the constructor is passed null.
    /// </summary>
    public GameObject grand_parent;
    public GameObject parent_object;
    /// <summary>
    /// Filled only by a loading path or by setModelObject; it stays null until then.
    /// </summary>
    public GameObject model_object;
    public GameObject size_object;

    /// <summary>
    /// Another instance waiting on the same model copies the downloader's www into this field each
    /// frame.
    /// </summary>
    public WWW www;

    /// <summary>
    /// Only cached by runAnimation, which looks up the SimpleAction component added in
    /// setModelObject.
    /// </summary>
    private SimpleAction mSimpleAction;

    public Sprite sprite_icon;

    public ProductPara para;

    /// <summary>
    /// Time.frameCount at construction. The obsolete constructor leaves it at 0.
    /// </summary>
    public int last_used_time;

    public List<string> locked_model_list;

    private Vector3 orginal_position;

    private Vector3 orginal_rotation;

    private Vector3 current_position;

    private Vector3 current_rotation;

    /// <summary>
    /// Created lazily by addCloneObject. Each entry is a separate root GameObject made by
    /// createFurniture.
    /// </summary>
    public List<GameObject> clone_objs;

    public enum DownloadState
    {
        Notstart, Downloading, Downloaded,DownloadWithError,NullModelName
    }

    public enum DisplayState
    {
        Hide, DisplayFurniture, DisplayMeasurePlane
    }

    public enum AnimationState
    {
        NoAnimation, SimpleAnimation, MutipleAnimation
    }

    /// <summary>
    /// setActive switches this between Hide and DisplayFurniture.
    /// </summary>
    public DisplayState mDisplayState = DisplayState.Hide;

    public bool isAnimation = false;

    public AnimationState mAnimationState = AnimationState.NoAnimation;

    /// <summary>
    /// 下载异常信息，记录下异常
    /// </summary>
    private string error_info = null;

    /// <summary>
    /// 实际的下载动作
    /// </summary>
    public enum LoadingActionEnum { Null, LoadSingle, LoadMultiple }

    [Obsolete("之后改变使用另外一个下载的指示参数")]
    public bool displayWhendownLoaded = false;

    /// <summary>
    /// LoadSingle when display was requested, LoadMultiple when a valid position/rotation list was
    /// given, and Null otherwise.
    /// </summary>
    public LoadingActionEnum loadingAction = LoadingActionEnum.Null;

    /// <summary>
    /// Leaves parent_object null, so the methods that reparent or bind to it cannot be used until
    /// it is set.
    /// </summary>
    public ModelInfo5() { }

    /// <summary>
    /// 使用product构建
    /// </summary>
    /// <param name="_para"></param>
    /// <param name="_grand_parent"></param>
    /// <param name="_display"></param>
    /// <param name="_isAnimation"></param>
    public ModelInfo5(ProductPara _para, GameObject _grand_parent, bool _display = true, bool _isAnimation = false)
    {
        this.para = _para;
        // Pictures take their name and size from picturePara instead of the product dimensions.
        if (para.type == ProductPara.ParaType.Picture)
        {
            initPicture(_grand_parent);
        }
        else
        {
            if (_para.isRealViewReady)//区分2D,3D服饰
            {
                // Only real-view products get a bundle URL. Other products keep url null.
                url = StaticFunctionList.getAbURLForAssetBundle(_para.unique_model_name);
                modelname = _para.unique_model_name;
            }
            else
            {
                // The name is built from the product id, so product_id 42 gives "product_id42".
                modelname = "product_id" + _para.product_id;
            }
            version = 1;
            width = _para.product_width * 10;
            length = _para.product_length * 10;
            // Created at the scene root and moved under _grand_parent below when one is given.
            parent_object = new GameObject();
            parent_object.name = modelname;

            this.displayWhendownLoaded = _display;
            // Records the display request. Both the obsolete flag and loadingAction are kept in
            // step.
            if (_display) loadingAction = LoadingActionEnum.LoadSingle;//使用加载模型动作的判断
            else loadingAction = LoadingActionEnum.Null;

            isAnimation = _isAnimation;

            //add parent object
            grand_parent = _grand_parent;
            if (_grand_parent != null)
            {
                parent_object.transform.parent = _grand_parent.transform;
            }
            this.last_used_time = Time.frameCount;
        }
    }

    /// <summary>
    /// Same setup as the product constructor, but it queues placements instead of a single display.
    /// </summary>
    public ModelInfo5(ProductPara _para, GameObject _grand_parent, List<Vector3> _pos_rot_list)
    {
        this.para = _para;
        if (para.type == ProductPara.ParaType.Picture)
        {
            initPicture(_grand_parent);
        }
        else
        {
            if (_para.isRealViewReady)//区分2D,3D服饰
            {
                url = StaticFunctionList.getAbURLForAssetBundle(_para.unique_model_name);
                modelname = _para.unique_model_name;
            }
            else
            {
                modelname = "product_id" + _para.product_id;
            }
            version = 1;
            width = _para.product_width * 10;
            length = _para.product_length * 10;
            parent_object = new GameObject();
            parent_object.name = modelname;

            loadingAction = LoadingActionEnum.Null;
            if(_pos_rot_list != null)
            {
                // A list is accepted only with a nonzero even count. Four entries give two
                // placements; three entries leave loadingObjList null and loadingAction Null.
                if(_pos_rot_list.Count%2 == 0 && _pos_rot_list.Count!=0)
                {
                    loadingObjList = _pos_rot_list;
                    loadingAction = LoadingActionEnum.LoadMultiple;
                }
            }
            

            //add parent object
            grand_parent = _grand_parent;
            if (_grand_parent != null)
            {
                parent_object.transform.parent = _grand_parent.transform;
            }
            this.last_used_time = Time.frameCount;
        }
    }
    /// <summary>
    /// 使用另外一个构造函数：ModelInfo5(ProductPara _para, GameObject _grand_parent, bool _display = true, bool _isAnimation = false)
    /// </summary>
    /// <param name="_url"></param>
    /// <param name="_modelname"></param>
    /// <param name="_version"></param>
    /// <param name="_width"></param>
    /// <param name="_length"></param>
    /// <param name="_grand_parent"></param>
    /// <param name="_display"></param>
    /// <param name="_isAnimation"></param>
    [Obsolete("使用另外一个构造函数：ModelInfo5(ProductPara _para, GameObject _grand_parent, bool _display = true, bool _isAnimation = false)")]
    public ModelInfo5(string _url, string _modelname, int _version, int _width, int _length, GameObject _grand_parent, bool _display = true, bool _isAnimation = false)
    {
        // Takes dimensions as given, with no multiplication by 10. loadingAction stays Null and
        // last_used_time stays 0.
        url = _url;
        modelname = _modelname;
        version = _version;
        width = _width;
        length = _length;
        parent_object = new GameObject();
        parent_object.name = _modelname;

        this.displayWhendownLoaded = _display;
        isAnimation = _isAnimation;

        //add parent object
        grand_parent = _grand_parent;
        if (_grand_parent != null)
        {
            parent_object.transform.parent = _grand_parent.transform;
        }
    }

    public void initPicture(GameObject _grand_parent)
    {
        Debug.Log("pictureId: " + para.picturePara.pictureId);
        // The picture id becomes modelname, and so the parent object's name.
        modelname = para.picturePara.pictureId;

        PicturePara pp = para.picturePara;
        // Framed pictures are measured by the frame's outer size. Unframed ones use the picture
        // size. Neither is multiplied by 10.
        if (pp.hasPictureFrame)
        {
            width = pp.frameWidth;
            length = pp.frameHeight;
        }
        else
        {
            width = pp.pictureWidth;
            length = pp.pictureHeight;
        }

        parent_object = new GameObject();
        parent_object.name = modelname;
        loadingAction = LoadingActionEnum.Null;

        //add parent object
        grand_parent = _grand_parent;
        if (_grand_parent != null)
        {
            parent_object.transform.parent = _grand_parent.transform;
        }
        this.last_used_time = Time.frameCount;
    }

    /// <summary>
    /// Reparents an externally created model under parent_object. An Animation component on the
    /// model turns on isAnimation and adds a SimpleAction for runAnimation to find.
    /// </summary>
    public void setModelObject(GameObject _obj)
    {
        model_object = _obj;
        model_object.transform.parent = parent_object.transform;

        Animation animation = model_object.GetComponent<Animation>();
        if (animation != null)
        {
            isAnimation = true;
            model_object.AddComponent<SimpleAction>();
        }
    }

    /// <summary>
    /// Same as the public overload, but for a model_object that has already been assigned.
    /// </summary>
    private void setModelObject()
    {
        model_object.transform.parent = parent_object.transform;
        Animation animation = model_object.GetComponent<Animation>();
        if (animation != null)
        {
            isAnimation = true;
            model_object.AddComponent<SimpleAction>();
        }
    }

    private void setModelObject(string json_str)
    {

    }

    /// <summary>
    /// 是否使用动画，取决于读取的文件中是否包含json文件
    /// </summary>
    public void runAnimation()
    {
        if (isAnimation)
        {
            if (mSimpleAction == null)
            {
                mSimpleAction = model_object.GetComponent<SimpleAction>();
            }
        }
    }

    /// <summary>
    /// Sizes arrive in millimetres, and setInitSize receives them times 0.001, so 1200 becomes 1.2.
    /// ModelManager5.cloneGameObject makes the plane copy.
    /// </summary>
    public void setMeasureObject(float _width, float _length, GameObject _measure_plane)
    {
        if (_measure_plane != null)
        {
            size_object = ModelManager5.cloneGameObject(_width, _length, _measure_plane);
            size_object.transform.parent = parent_object.transform;
            size_object.GetComponent<ResizeRectangle2>().setInitSize(_width * 0.001f, _length * 0.001f);
            size_object.GetComponent<ResizeRectangle2>().setParentObject(parent_object);
        }
        else
        {
            Debug.LogError("_measure_plane is null!");
        }
    }

    /// <summary>
    /// Uses this instance's width and length. Unlike the other overload, it does nothing silently
    /// when the plane is null.
    /// </summary>
    public void setMeasureObject(GameObject _measure_plane)
    {
        if (_measure_plane != null)
        {
            Debug.Log("setActive MeasureObject, width :" + width + " , length: " + length);
            size_object = ModelManager5.cloneGameObject(width, length, _measure_plane);
            size_object.transform.parent = parent_object.transform;
            size_object.GetComponent<ResizeRectangle2>().setInitSize(width * 0.001f, length * 0.001f);
            size_object.GetComponent<ResizeRectangle2>().setParentObject(parent_object);
        }
    }

    /// <summary>
    /// The parameters shadow the width and length fields. Only the plane is resized, and the stored
    /// fields keep their values.
    /// </summary>
    public void SetMeasureObject(int width, int length)
    {
        if (size_object != null)
        {
            size_object.GetComponent<ResizeRectangle2>().setInitSize(width * 0.001f, length * 0.001f);
        }
        else
        {
            Debug.LogError("size_obj is null! In ModelInfo5.SetMeasureObject()!!!");
        }
    }

    /// <summary>
    /// //删除该modelinfo，一般不需要进行该操作
    /// </summary>
    public void deleteModelInfo()
    {
        if (clone_objs != null)
        {
            int count = clone_objs.Count;
            for (int i = 0; i < count; i++)
            {
                GameObject _obj = clone_objs[0];
                clone_objs.Remove(_obj);
                UnityEngine.Object.Destroy(_obj);
            }
        }

        if (size_object != null) { UnityEngine.Object.Destroy(size_object); }
        if (model_object != null) { UnityEngine.Object.Destroy(model_object); }
        if (parent_object != null) { UnityEngine.Object.Destroy(parent_object); }

    }

    /// <summary>
    /// Registration is skipped when the controller singleton does not exist yet.
    /// </summary>
    public void addModelInfo5IntoFurnitureController5()
    {
        if (FurnitureController5.instance != null)
        {
            FurnitureController5.instance.setModelInfo5(this);
        }
    }

    /// <summary>
    /// 开始下载模型
    /// </summary>
    public void startLoadingModelInfo()
    {
        //不能再次进行下载
        if (downloadState == DownloadState.Notstart || downloadState == DownloadState.DownloadWithError)
        {
            // Setting Downloading before the handoff makes a second call log and return instead of
            // queueing another download.
            downloadState = DownloadState.Downloading;
            ModelManager5.staticStartModelInfoLoading(this);
        }
        else
        {
            Debug.Log("not work inside startLoadingModelInfo!!!");
        }
    }

    /// <summary>
    /// Clones _cube and scales it to the product's dimensions times 10, with no download involved.
    /// It still marks the instance Downloaded and binds it like a loaded model.
    /// </summary>
    public void createVirtualContent(GameObject _cube)
    {
        //这里进行了与下载无关的动作

        addModelInfo5IntoFurnitureController5();
        model_object = StaticFunctionList.cloneModel(_cube);
        model_object.tag = StaticFunctionList.ar_object_tag;
        model_object.transform.parent = parent_object.transform;

        downloadState = DownloadState.Downloaded;
        error_info = null;

        // This ratio undoes the parents' scale, measured after reparenting at the previous step.
        // If the parents halve the scale, local 1 over lossy 0.5 gives 2, and product_width 0.1
        // yields local x 2, which is world size 1.
        float _unit = model_object.transform.localScale.x / model_object.transform.lossyScale.x;
        model_object.transform.localScale = new Vector3(para.product_width * _unit * 10, para.product_height * _unit * 10, para.product_length * _unit * 10);
        // Raises the clone by half its height. For a cube centred on its pivot, this puts the base
        // on the parent's origin.
        model_object.transform.localPosition = new Vector3(0, para.product_height * _unit * 0.5f * 10, 0);



        model_object.SetActive(true);
        // Loaded content starts hidden, along with its plane and parent. Showing it is left to
        // setActive.
        size_object.SetActive(false);
        parent_object.SetActive(false);

        if (grand_parent != null)
        {
            parent_object.transform.parent = grand_parent.transform;
        }
        //绑定下载数据
        SubInstanceInfo _sub_info = parent_object.AddComponent<SubInstanceInfo>();
        _sub_info.bindWithModelInfo(this);
    }

    /// <summary>
    /// 停止下载
    /// </summary>
    public void stopDownload()
    {

    }

    /// <summary>
    /// A coroutine that fills model_object from an asset bundle. The first instance with a given
    /// unique_model_name downloads the bundle, and later instances wait for that one and clone its
    /// model.
    /// </summary>
    public IEnumerator downloadBundleDirectFromInternet()
    {
        downloadState = DownloadState.Downloading;

        if (para.unique_model_name == null)
        {
            Debug.Log("Product:" + para.product_name + " unique model name is null!");
            downloadState = DownloadState.NullModelName;
            // Waits one frame before ending, leaving the state at NullModelName.
            yield return null;
            yield break;
        }

        //暂时方案
        if (ModelManager5.instance.model_name_modelinfo_dict.ContainsKey(para.unique_model_name))
        {
            Debug.Log("ModelManager5.instance.model_name_modelinfo_dict.ContainsKey(para.uniquemodelname)");
            ModelInfo5 _info = ModelManager5.instance.model_name_modelinfo_dict[para.unique_model_name];
            // Waits until the owning instance is Downloaded. An owner that failed or never started
            // is restarted through startLoadingModelInfo.
            while (_info.downloadState == DownloadState.Downloading || _info.downloadState == DownloadState.DownloadWithError || _info.downloadState == DownloadState.Notstart)
            {
                if (_info.downloadState == DownloadState.DownloadWithError || _info.downloadState == DownloadState.Notstart)
                {
                    Debug.Log("start load model again!");
                    _info.startLoadingModelInfo();
                }
                www = _info.www;
                yield return null;
            }

            // The model is assigned in the same frame that Downloaded is set. This loop also ends
            // on an error, so it cannot spin forever on a failed owner.
            while (_info.model_object == null && _info.downloadState != DownloadState.DownloadWithError)
            {
                Debug.Log("_info.model_object is null in ModelInfo5.downloadBundleDirectFromInternet.");
                yield return new WaitForEndOfFrame();
            }

            //检查错误，若出错则不进行对_modelinfo的修改
            if (_info.downloadState == DownloadState.DownloadWithError) downloadState = DownloadState.DownloadWithError;
            else
            {
                // Each waiting instance gets its own clone, tagged and parented like a direct
                // download.
                model_object = StaticFunctionList.cloneModel(_info.model_object);
                model_object.tag = StaticFunctionList.ar_object_tag;
                model_object.transform.parent = parent_object.transform;

                downloadState = DownloadState.Downloaded;
                error_info = null;

                model_object.SetActive(true);
                size_object.SetActive(false);
                parent_object.SetActive(false);

                if (grand_parent != null)
                {
                    parent_object.transform.parent = grand_parent.transform;
                }

                SubInstanceInfo _sub_info = parent_object.AddComponent<SubInstanceInfo>();
                _sub_info.bindWithModelInfo(this);
            }
        }
        else
        {
            // Registers before the first yield, so instances that start later in the same or
            // following frames take the waiting branch.
            ModelManager5.instance.model_name_modelinfo_dict.Add(para.unique_model_name, this);
            Debug.Log("inside thread downloadBundleDirectFromInternet");

            downloadState = DownloadState.Downloading;
            // The URL and version together form the cache key. Version is 1 for every product
            // constructed here.
            www = WWW.LoadFromCacheOrDownload(url, version);
            addModelInfo5IntoFurnitureController5();
            Debug.Log("yield return www");
            yield return www;

            Debug.Log("finsih download bundle with bundle name " + modelname + " , url:" + url);
            if (!www.isDone)
            {
                Debug.Log("bundle download not finised in ModelInfo5.downloadBundleDirectFromInternet() !!!");
            }
            // Network failures leave model_object null.
            if (www.error != null)
            {
                Debug.Log("DownloadError is " + www.error);
                error_info = www.error;
                downloadState = DownloadState.DownloadWithError;
                www = null;
                // 下载失败时取消登记，重新载入时再次下载而不是等待自己
                ModelManager5.instance.model_name_modelinfo_dict.Remove(para.unique_model_name);
            }
            else
            {
                AssetBundle _mAssetBundle = www.assetBundle;

                Debug.Log("load model name : " + modelname);
                // The bundle must contain a GameObject asset named exactly modelname. Otherwise
                // asset comes back null and the next branch reports an error.
                AssetBundleRequest _bundle_request = _mAssetBundle.LoadAssetAsync(modelname, typeof(GameObject));
                yield return _bundle_request;

                if (_bundle_request.asset == null)
                {
                    error_info = "Can not find the specific model";
                    downloadState = DownloadState.DownloadWithError;
                    www = null;
                    ModelManager5.instance.model_name_modelinfo_dict.Remove(para.unique_model_name);
                }
                else
                {
                    model_object = StaticFunctionList.cloneModel(_bundle_request.asset as GameObject);

                    //隐藏directional_light
                    Transform tf = model_object.transform.Find("Directional light");
                    if (tf != null)
                    {
                        tf.gameObject.SetActive(false);
                    }
                    else
                    {
                        tf = model_object.transform.Find("Directional Light");
                        if (tf != null)
                            tf.gameObject.SetActive(false);
                    }

                    model_object.tag = StaticFunctionList.ar_object_tag;
                    Debug.Log("set tag for model_object in modelinfo.downloadBundleDirectFromInternet!");
                    model_object.transform.parent = parent_object.transform;

                    downloadState = DownloadState.Downloaded;
                    error_info = null;

                    model_object.SetActive(true);

                    //调整size_object
                    BoxCollider _box = model_object.GetComponent<BoxCollider>();
                    if (_box != null)
                    {
                        Vector3 _modelsize = _box.size;
                        Debug.LogError("_box.size :" + _box.size.ToString());

                        // Swaps the plane's sides when the product's longer side and the
                        // collider's longer axis disagree. For example, width 1200 and length 600
                        // with collider x 0.5 and z 1.0 give setInitSize(0.6, 1.2).
                        if ((width > length && _modelsize.x <= _modelsize.z) || (width <= length && _modelsize.x > _modelsize.z))
                        {

                            if (size_object != null)
                            {
                                ResizeRectangle2 _rectangle = size_object.GetComponent<ResizeRectangle2>();
                                if (_rectangle != null)
                                {
                                    // As in setMeasureObject, millimetres are scaled by 0.001 to metres.
                                    _rectangle.setInitSize(length * 0.001f, width * 0.001f);
                                    Debug.LogError("转向设置长宽");
                                }

                            }
                        }
                    }


                    size_object.SetActive(false);
                    parent_object.SetActive(false);

                    if (grand_parent != null)
                    {
                        parent_object.transform.parent = grand_parent.transform;
                    }
                    // Unload(false) releases the bundle but keeps the loaded assets, so the clone
                    // made earlier survives.
                    _mAssetBundle.Unload(false);
                    www.Dispose();
                    www = null;

                    SubInstanceInfo _sub_info = parent_object.AddComponent<SubInstanceInfo>();
                    _sub_info.bindWithModelInfo(this);

                }
            }
        }
    }

    /// <summary>
    /// 开始下载图片
    /// </summary>
    public void startLoadingPicture()
    {
        if (downloadState == DownloadState.Notstart || downloadState == DownloadState.DownloadWithError)
        {
            ModelManager5.staticStartModelInfoLoading(this);
        }
    }

    /// <summary>
    /// Builds the picture object synchronously through StaticFunctionList and yields once at the
    /// end. Pictures skip the shared-download dictionary.
    /// </summary>
    public IEnumerator downloadPictureDirectFromInternet()
    {
       Debug.Log("inside thread downloadPictureDirectFromInternet");
       downloadState = DownloadState.Downloading;
       PicturePara pp = para.picturePara;
       string url;
       // Falls back to the icon when the full picture URL is null or only whitespace.
       if (pp.pictureUrl == null || pp.pictureUrl.Trim() == "")
       {
           url = pp.pictureIcon;
       }
       else
       {
           url = pp.pictureUrl;
       }
       if (pp.hasPictureFrame)
       {
           model_object = StaticFunctionList.createPictureWithFrame(
               pp.frameWidth, pp.frameHeight, pp.pictureFrameUrl, pp.pictureWidth, pp.pictureHeight, url);
       }
       else
       {
           model_object = StaticFunctionList.createPictureWithoutFrame(pp.pictureWidth, pp.pictureHeight, url);
       }

       addModelInfo5IntoFurnitureController5();

       Debug.Log("load picture : " + pp.pictureName);
       model_object.tag = StaticFunctionList.ar_object_tag;
       Debug.Log("set tag for model_object in modelinfo.downloadBundleDirectFromInternet!");
       model_object.transform.parent = parent_object.transform;

       error_info = null;

       model_object.SetActive(true);
       size_object.SetActive(false);
       parent_object.SetActive(false);

       if (grand_parent != null)
       {
           parent_object.transform.parent = grand_parent.transform;
       }

       //绑定
       SubInstanceInfo _sub_info = parent_object.AddComponent<SubInstanceInfo>();
       _sub_info.bindWithModelInfo(this);

       // Downloaded is set only after binding, which is the reverse of the bundle path's order.
       downloadState = DownloadState.Downloaded;

       yield return null;
    }

    /// <summary>
    /// displayWhendownLoaded records the wish even before loading ends. The parent and model are
    /// toggled only once model_object exists. size_object must exist, because it is hidden in every
    /// case.
    /// </summary>
    public void setActive(bool isActive)
    {
        Debug.Log("ModelInfo setActive:" + isActive);

        displayWhendownLoaded = isActive;
        if (model_object != null)
        {
            parent_object.SetActive(isActive);
            model_object.SetActive(isActive);
            size_object.SetActive(false);
        }
        if (!isActive)
        {
            size_object.SetActive(false);
        }

        if (isActive) mDisplayState = DisplayState.DisplayFurniture;
        else mDisplayState = DisplayState.Hide;
    }

    /// <summary>
    /// Before the model exists, this only clears displayWhendownLoaded, cancelling a pending
    /// display request.
    /// </summary>
    public void setFurnitureActive(bool isActive)
    {
        if (model_object != null)
        {
            model_object.SetActive(isActive);
        }
        else
        {
            displayWhendownLoaded = false;
        }
        size_object.SetActive(false);
    }

    /// <summary>
    /// isAnimation is set by whether the bundle has an asset named modelname followed by "json", so
    /// "chair" checks for "chairjson". The text of _json_file_name is read only in that case.
    /// </summary>
    private IEnumerator LoadJson(AssetBundle _mAssetBundle, string _json_file_name)
    {
        isAnimation = _mAssetBundle.Contains(modelname + "json");
        if (isAnimation)
        {
            string _json_content = _mAssetBundle.LoadAsset<TextAsset>(_json_file_name).text;
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Does nothing until a loading path has added SubInstanceInfo. The flag chooses between
    /// toggling the display and resetting it.
    /// </summary>
    public void showMeasureResult(bool _isChangeMeasureState = true)
    {
        Debug.Log("ModelInfo5.showMeasureResult");
        SubInstanceInfo _sub_instance_info = parent_object.GetComponent<SubInstanceInfo>();
        if (_sub_instance_info != null)
        {
            if (_isChangeMeasureState) _sub_instance_info.changeDisplayMeasureOrFurniture();
            else _sub_instance_info.resetDisplayState();
        }
    }

    public void addCloneObject(GameObject _obj)
    {
        if (clone_objs == null)
        {
            clone_objs = new List<GameObject>();
        }
        clone_objs.Add(_obj);
    }

    /// <summary>
    /// Same emptying loop as deleteModelInfo, but the model, plane and parent are kept.
    /// </summary>
    public void removeCloneObjects()
    {
        if (clone_objs == null)
        {
            return;
        }
        int count = clone_objs.Count;
        if (count == 0) return;
        else
        {
            for (int i = 0; i < count; i++)
            {
                GameObject _obj = clone_objs[0];
                clone_objs.Remove(_obj);
                UnityEngine.Object.Destroy(_obj);
            }
        }
    }

    /// <summary>
    /// With a list present, _obj is destroyed even if it was never listed. With no list, nothing
    /// happens to it.
    /// </summary>
    public void removeCloneObject(GameObject _obj)
    {
        if (clone_objs != null)
        {
            clone_objs.Remove(_obj);
            UnityEngine.Object.Destroy(_obj);
        }
    }

    public void createFurniture()
    {
        Debug.Log("createFurnitureFromModelInfo");
        GameObject _obj = new GameObject();
        // The name is modelname plus the current frame, so two placements in one frame share a
        // name.
        _obj.name = modelname + Time.frameCount;
        SubInstanceInfo _sub_instance_info = _obj.AddComponent<SubInstanceInfo>();
        // SubInstanceInfo.addModelInfo fills the empty object from this instance. The object is
        // then tracked for later removal.
        _sub_instance_info.addModelInfo(this, _obj);
        addCloneObject(_obj);
    }

    public void createFurniture(Vector3 _pos, Vector3 _rotation)
    {
        Debug.Log("createFurnitureFromModelInfo(vec3,vec3)!!!");
        GameObject _obj = new GameObject();
        _obj.name = modelname + Time.frameCount;
        SubInstanceInfo _sub_instance_info = _obj.AddComponent<SubInstanceInfo>();
        _sub_instance_info.addModelInfo(this, _obj, _pos, _rotation);
        addCloneObject(_obj);
    }

    /// <summary>
    /// Pairs the entries in order, so four entries produce createFurniture(l[0], l[1]) and
    /// createFurniture(l[2], l[3]). Odd or empty lists create nothing.
    /// </summary>
    public void createFurnitures()
    {
        if (loadingObjList != null)
        {
            int _list_count = loadingObjList.Count;
            if (_list_count > 0 && _list_count % 2 == 0)//只在列表不为空，列表元素为2时触发
            {
                for (int i = 0; i < _list_count; i += 2) createFurniture(loadingObjList[i], loadingObjList[i + 1]);
            }
        }
    }
}
