/*
 * Tracks the furniture models a user has loaded, keyed by product id, and keeps one of them as
 * currentModelInfo, the model being shown and edited. The scene objects come from a
 * UsefulFurnitureManager. Assigning that manager rebuilds a ModelInfo5 for the placeholder box
 * used when no real model is ready. createModelInfo and displayGameObjectFromAssetBundle either
 * reuse a cached entry or make a new one and start loading it. They hide the previous current
 * model first and pass the result to FurnitureController5 and FurnitureIconList when those
 * singletons exist. removeModels evicts the oldest real-view models, using the order kept in
 * real_view_modelinfo_list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using EnhancedScrollerDemos.MultipleCellTypesDemo;
public class ModelManager5 : MonoBehaviour {
    /// <summary>
    /// Set in Awake, so the last instance to wake is the one the static members reach.
    /// </summary>
    public static ModelManager5 instance;
    /// <summary>
    /// The model last selected, created or switched to; most show, hide and measure calls act only
    /// on it and do nothing while it is null.
    /// </summary>
    public ModelInfo5 currentModelInfo;

    protected UsefulFurnitureManager _usefulFurnitureManager;
    /// <summary>
    /// This and the other scene-object properties below read through the assigned manager and
    /// return null until one is set.
    /// </summary>
    public GameObject parent {
        get {
            if(m_pUsefulFunitureManager!=null) return m_pUsefulFunitureManager.m_pParent;
            return null;
        }
    }
    public GameObject measure_plane {
        get {
            if (m_pUsefulFunitureManager != null) return m_pUsefulFunitureManager.m_pMeasurePlane;
            return null;
        }
    }

  
    
    /// <summary>
    /// Setting the manager immediately runs InitModelManager5, so the manager must already hold its
    /// virtual objects; the virtual parent object in particular is required, because GetComponent
    /// is called on it.
    /// </summary>
    public UsefulFurnitureManager m_pUsefulFunitureManager {
        get { return _usefulFurnitureManager; }
        set {
            _usefulFurnitureManager = value;
            InitModelManager5();
        }
    }

    public GameObject virtual_grand_parent {
        get {
            if (m_pUsefulFunitureManager != null) return m_pUsefulFunitureManager.m_pVirtualGrandParent;
            return null;
        }
    }
    public GameObject virtual_parent_object {
        get {
            if (m_pUsefulFunitureManager != null) return m_pUsefulFunitureManager.m_pVirtualParentObject;
            return null;
        }
    }
    public GameObject virtual_size_object
    {
        get
        {
            if (m_pUsefulFunitureManager != null) return m_pUsefulFunitureManager.m_pVirtualSizeObject;
            return null;
        }
    }
    public GameObject virtual_model_object {
        get {
            if (m_pUsefulFunitureManager != null) return m_pUsefulFunitureManager.m_pVirutalModelObject;
            return null;
        }
    }
    /// <summary>
    /// Placeholder model built by InitModelManager5; displayVirtualFurniture reuses this one object
    /// rather than caching a new entry.
    /// </summary>
    public ModelInfo5 virtualModelInfo5;
    /// <summary>
    /// Every ModelInfo5 created here, keyed by product id, or by model name in
    /// displayGameObjectFromAssetBundle; a hit means the model is reused instead of reloaded.
    /// </summary>
    private Dictionary<string,ModelInfo5> display_modelinfo_dict  = new Dictionary<string, ModelInfo5>();
    /// <summary>
    /// Product ids of real-view models in order of last use, oldest first; each reuse moves an id
    /// to the end, so removeModels takes from the front.
    /// </summary>
    private List<string> real_view_modelinfo_list  = new List<string>();
    /// <summary>
    /// Keyed by the model's unique_model_name; removeModels drops the entry here when it evicts the
    /// matching model.
    /// </summary>
    public Dictionary<string, ModelInfo5> model_name_modelinfo_dict = new Dictionary<string, ModelInfo5>();
    /// <summary>
    /// How many real-view models removeModels keeps once it decides to prune.
    /// </summary>
    public int max_model_num = 2;
    // Use this for initialization
    void Awake () {
        instance = this;
    }
    /// <summary>
    /// Builds the placeholder ModelInfo5 from the manager's four virtual objects and links it to
    /// the SubInstanceInfo on the virtual parent, if that component exists, so the component can
    /// reach its model info.
    /// </summary>
    void InitModelManager5(){
        if (measure_plane != null) measure_plane.SetActive(false);
        virtualModelInfo5 = new ModelInfo5();
        virtualModelInfo5.grand_parent= virtual_grand_parent;
        virtualModelInfo5.parent_object=virtual_parent_object;
        virtualModelInfo5.size_object=virtual_size_object;
        virtualModelInfo5.model_object=virtual_model_object;
        SubInstanceInfo info = virtual_parent_object.GetComponent<SubInstanceInfo>();
        if(info!=null){
            info.mModelInfo=virtualModelInfo5;
        }
    }
    public void removeModels()
    {
        Debug.Log("##############real view modelinfo list num: " + real_view_modelinfo_list.Count);
        // Nothing is pruned until at least five real-view models exist, and then everything above
        // max_model_num goes: with 6 ids and max 2, num is 4 and the four oldest are removed,
        // leaving 2; with 4 ids nothing is removed even though 4 exceeds 2.
        if(real_view_modelinfo_list.Count < 5) return;
        if (real_view_modelinfo_list.Count - max_model_num>0)
        {
            Debug.Log("start remove Models in ModelManager5!");
            int num=real_view_modelinfo_list.Count-max_model_num;
            for (int i = 0; i < num; i++)
            {
                //删除前n个
                string product_id = real_view_modelinfo_list[0];
                real_view_modelinfo_list.Remove(product_id);

                // Each id in the list was added together with a dictionary entry and both are
                // removed together, so this lookup expects the key to exist.
                ModelInfo5 modelInfo = display_modelinfo_dict[product_id];
                
                // The second dictionary is keyed by name, so membership is checked by value before
                // removing by that model's unique_model_name.
                if (model_name_modelinfo_dict.ContainsValue(modelInfo))
                {
                    model_name_modelinfo_dict.Remove(modelInfo.para.unique_model_name);
                }
                display_modelinfo_dict.Remove(product_id);
                // Releases the model's scene objects; UnloadUnusedAssets after the loop then frees
                // assets nothing references any more.
                modelInfo.deleteModelInfo();
                modelInfo = null;
                Debug.Log("Remove Furniture: " + product_id);
            }
            Resources.UnloadUnusedAssets();
        }
    }
    public void runAnimation()
    {
        if (currentModelInfo != null)
        {
            currentModelInfo.runAnimation();
        }
    }
    //隐藏模型
    public void disableCurrentSonObject()
    {
        if (currentModelInfo != null)
        {
            currentModelInfo.setActive(false);
        }
    }
    
    /// <summary>
    /// Switches the current model between its measure box (size_object) and the furniture itself;
    /// the call is ignored while the current model is still downloading.
    /// </summary>
    public void showMeasureResult(bool _ismeasure)
    {
        if (currentModelInfo == null) return;
        if (currentModelInfo.downloadState == ModelInfo5.DownloadState.Downloading) {
            Debug.Log("showMeasureResult(bool _ismeasure), currentModelInfo is still downloading!!!");
            return;
        }
        if (_ismeasure)
        {
            currentModelInfo.size_object.SetActive(true);
            currentModelInfo.model_object.SetActive(false);
        }
        else
        {
            currentModelInfo.size_object.SetActive(false);
            currentModelInfo.model_object.SetActive(true);
        }
    }
    /// <summary>
    /// Returns a copy of the plane at the plane's own position and rotation, or null when no plane
    /// is given.
    /// </summary>
    public static GameObject cloneGameObject(float width ,float length ,GameObject _measure_plane){
        if(_measure_plane!=null)
            return Instantiate(_measure_plane,_measure_plane.transform.position,_measure_plane.transform.rotation);
        else return null;
    }
    /// <summary>
    /// Shows the shared placeholder box sized from the product dimensions. Stored width and length
    /// are ten times the inputs, and the measure box gets that times 0.001: _width 50 gives width
    /// 500 and an initial measure size of 0.5.
    /// </summary>
    public void displayVirtualFurniture(int _width,int _height,int _length){
        if (currentModelInfo != null)
        {
            currentModelInfo.setActive(false);
        }
        currentModelInfo = virtualModelInfo5;
        //标尺为虚拟标尺;
        currentModelInfo.width = 10 * _width;
        currentModelInfo.length = 10 * _length;
        Debug.Log("DisplayVirturalFurniture, _length :" + _length);
        currentModelInfo.size_object.GetComponent<ResizeRectangle2>().setInitSize(_width * 10 * 0.001f, _length*10*0.001f);
        // Resets the placeholder to the origin with no rotation before sizing it.
        currentModelInfo.parent_object.transform.position=new Vector3(0, 0, 0);
        currentModelInfo.parent_object.transform.eulerAngles=new Vector3(0, 0, 0);
        // Ratio of local to world scale on the x axis, applied to all three axes, so the box's
        // world size is ten times each input whatever scaling its parents apply: if the parents
        // halve the scale the ratio is 2, and _width 50 becomes local x 1000, world 500.
        float scale_ratio = currentModelInfo.model_object.transform.localScale.x / currentModelInfo.model_object.transform.lossyScale.x;

        currentModelInfo.model_object.transform.localScale =new Vector3(_width*scale_ratio*10, _height*scale_ratio*10, _length*scale_ratio*10);
        // Lifts the model by half its scaled height in the parent's space.
        currentModelInfo.model_object.transform.localPosition = new Vector3(0, _height * scale_ratio * 0.5f * 10, 0);
        currentModelInfo.setActive(true);
        if (FurnitureController5.instance != null)
        {
            FurnitureController5.instance.setModelInfo5(currentModelInfo);
        }
    }
    public void displayVirtualFurniture(ProductPara _para)
    {
        displayVirtualFurniture(_para.product_width,_para.product_height,_para.product_length);
    }
    /// <summary>
    /// An empty list returns before the icon list is reset, so an empty call keeps the current
    /// icons.
    /// </summary>
    public void createModelInfos(List<ProductPara> _para_list)
    {
        if (_para_list.Count == 0) return;
        if (FurnitureIconList.instance != null) FurnitureIconList.instance.resetFurnitureIconList();
        StartCoroutine(createModelInfoListFromParaList(_para_list));
    }
    /// <summary>
    /// Creates every entry within one frame, and only the first is passed true for
    /// display-on-download. Each createModelInfo call first hides the current model and then makes
    /// its own product current, so the list's last product ends as currentModelInfo.
    /// </summary>
    IEnumerator createModelInfoListFromParaList(List<ProductPara> _para_list){
        
        int num = _para_list.Count;
        for (int i = 0; i < num; i++)
        {
            if (i == 0)
                createModelInfo(_para_list[i], true);
            else createModelInfo(_para_list[i], false);
        }
        yield return new WaitForEndOfFrame();
    }
    /// <summary>
    /// Returns true on both paths. A cached product is reused and set active according to
    /// _display_when_download. Otherwise a new ModelInfo5 is cached and either starts loading, when
    /// real view is ready, or gets placeholder content built from the virtual model object.
    /// </summary>
    public bool createModelInfo(ProductPara _para,bool _display_when_download=false)
    {
        Debug.Log("createModelInfo: " + _para.product_id);
        if (currentModelInfo != null)
        {
            currentModelInfo.setActive(false);
        }
        if (display_modelinfo_dict != null)
        {//在已经建立的Model中查找
            if (display_modelinfo_dict.ContainsKey(_para.product_id))
            {
                currentModelInfo = display_modelinfo_dict[_para.product_id];
                currentModelInfo.setActive(_display_when_download);
                if (FurnitureController5.instance != null)
                {
                    FurnitureController5.instance.setModelInfo5(currentModelInfo);
                }
                if (FurnitureIconList.instance != null) FurnitureIconList.instance.addModelInfo5IntoFurnitureIconList(currentModelInfo);
                if (_para.isRealViewReady)
                {
                    // Moving the id to the end marks it most recently used, so removeModels evicts
                    // it last.
                    if (real_view_modelinfo_list.Contains(_para.product_id)) real_view_modelinfo_list.Remove(_para.product_id);
                    real_view_modelinfo_list.Add(_para.product_id);
                }
                return true;
            }
        }
        //找不到时新建
        currentModelInfo = new ModelInfo5(_para, parent, _display_when_download, false);
        currentModelInfo.setMeasureObject(measure_plane);
        // Add cannot meet a duplicate here, because an existing key already returned above.
        display_modelinfo_dict.Add(_para.product_id, currentModelInfo);
        if(_para.isRealViewReady){
            currentModelInfo.startLoadingModelInfo();
            if (real_view_modelinfo_list.Contains(_para.product_id)) real_view_modelinfo_list.Remove(_para.product_id);
            real_view_modelinfo_list.Add(_para.product_id);
        }else{
            currentModelInfo.createVirtualContent(virtual_model_object);
        }

        if (FurnitureIconList.instance != null) FurnitureIconList.instance.addModelInfo5IntoFurnitureIconList(currentModelInfo);
        return true;
    }
    /// <summary>
    /// Same flow as the other overload, but for a product placed several times: the list of
    /// position and rotation vectors goes to the model, on a cache hit through loadingAction
    /// LoadMultiple and loadingObjList.
    /// </summary>
    public bool createModelInfo(ProductPara _para,List<Vector3> _pos_rot_list)
    {
        Debug.Log("ModelManager5.createModelInfo(ProductPara _para, List<Vector3> _pos_rot_list)!!!");
        if (currentModelInfo != null)
        {
            currentModelInfo.setActive(false);
        }
        if (display_modelinfo_dict != null)
        {//在已经建立的Model中查找
            
            if (display_modelinfo_dict.ContainsKey(_para.product_id))
            {
                ModelInfo5 existingModelInfo = display_modelinfo_dict[_para.product_id];
                if (FurnitureController5.instance != null)
                {
                    FurnitureController5.instance.setModelInfo5(existingModelInfo);
                }
                if (FurnitureIconList.instance != null)
                {
                    // currentModelInfo moves to the cached entry only inside this branch; without
                    // an icon list it keeps referring to the model hidden above.
                    existingModelInfo.loadingAction = ModelInfo5.LoadingActionEnum.LoadMultiple;
                    existingModelInfo.loadingObjList = _pos_rot_list;
                    FurnitureIconList.instance.addModelInfo5IntoFurnitureIconList(existingModelInfo);
                    currentModelInfo = existingModelInfo; 
                }
                if (_para.isRealViewReady)
                {
                    if (real_view_modelinfo_list.Contains(_para.product_id)) real_view_modelinfo_list.Remove(_para.product_id);
                    real_view_modelinfo_list.Add(_para.product_id);
                }
                return true;
            }
        }
        currentModelInfo = new ModelInfo5(_para, parent, _pos_rot_list);
        currentModelInfo.setMeasureObject(measure_plane);
        display_modelinfo_dict.Add(_para.product_id, currentModelInfo);
        if (_para.isRealViewReady)
        {
            currentModelInfo.startLoadingModelInfo();
            if (real_view_modelinfo_list.Contains(_para.product_id)) real_view_modelinfo_list.Remove(_para.product_id);
            real_view_modelinfo_list.Add(_para.product_id);
        }else{
            currentModelInfo.createVirtualContent(virtual_model_object);
        }
        if (FurnitureIconList.instance != null) FurnitureIconList.instance.addModelInfo5IntoFurnitureIconList(currentModelInfo);
        return true;
    }
    
    /// <summary>
    /// Only Furniture and Picture types start a download. Any other type does nothing.
    /// </summary>
    private void startModelInfoLoading(ModelInfo5 _info)
    {
        if (_info.para.type == ProductPara.ParaType.Furniture)
        {
            StartCoroutine(_info.downloadBundleDirectFromInternet());
        }
        else if (_info.para.type == ProductPara.ParaType.Picture)
        {
            StartCoroutine(_info.downloadPictureDirectFromInternet());
        }
    }
    /// <summary>
    /// Static route that lets code holding only a ModelInfo5 run its download coroutine on the
    /// singleton; without an instance nothing starts.
    /// </summary>
    public static void staticStartModelInfoLoading(ModelInfo5 _info)
    {
        if (instance != null) instance.startModelInfoLoading(_info);
    }
    /// <summary>
    /// Loads by bundle address and model name instead of a ProductPara, sharing
    /// display_modelinfo_dict with the product-id paths, so the name must not collide with a
    /// product id. If the entry is cached and already current it is just shown again; if it is
    /// cached but not current, the old model is hidden and the cached one becomes current. New
    /// entries here are not added to real_view_modelinfo_list, so removeModels never evicts them.
    /// </summary>
    public bool displayGameObjectFromAssetBundle(string address, string tmodelname, int version, int width, int length, bool isShow = true,bool isremote=true)
    {
        Debug.Log("address is " + address);
        if (display_modelinfo_dict != null)
        {//在已经建立的Model中查找
            if (display_modelinfo_dict.ContainsKey(tmodelname))
            {
                if (currentModelInfo != null)
                {
                    if (string.Equals(currentModelInfo.modelname, tmodelname))
                    {
                        currentModelInfo.displayWhendownLoaded = true;
                        currentModelInfo.setActive(true);
                        return true;
                    }
                    else
                    {
                        currentModelInfo.setActive(false);
                    }
                }
                currentModelInfo = display_modelinfo_dict[tmodelname];
                currentModelInfo.displayWhendownLoaded = true;
                currentModelInfo.setActive(true);
                if (FurnitureController5.instance != null)
                {
                    FurnitureController5.instance.setModelInfo5(currentModelInfo);
                }
                return true;
            }
        }
        //找不到时新建
        if (currentModelInfo != null)
        {
            currentModelInfo.displayWhendownLoaded = false;
            currentModelInfo.setActive(false);
        }
        currentModelInfo = new ModelInfo5(address, tmodelname, version, width, length, parent, true, false);
        currentModelInfo.setMeasureObject(width, length, measure_plane);
        display_modelinfo_dict.Add(tmodelname, currentModelInfo);


        
        currentModelInfo.startLoadingModelInfo();
        return true;
    }
}
