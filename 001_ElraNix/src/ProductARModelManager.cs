/*
 * Keeps a cache of ProductARModelInfo entries keyed by product id, plus one current model shown
 * under the parent object. displayGameObjectFromAssetBundle either switches to a cached entry or
 * creates one and starts its bundle download as a coroutine on this component. showMeasureResult
 * and disableCurrentSonObject act on whichever entry is current. ar_model_id_list and
 * max_model_num bound the cache through removeModels.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using EnhancedScrollerDemos.MultipleCellTypesDemo;
/// <summary>
/// ar模型的管理器
/// </summary>
public class ProductARModelManager : MonoBehaviour {
    public GameObject parent;
    public GameObject son;
    public GameObject measure_plane;
    /// <summary>
    /// Assigned in Awake, so the last manager to wake is the one reached statically.
    /// </summary>
    public static ProductARModelManager instance;
    public string current_son_object = null;
    public ProductARModelInfo currentModelInfo;


    
    public List<string> ar_model_id_list;
    private Dictionary<string, ProductARModelInfo> display_modelinfo_dict = new Dictionary<string, ProductARModelInfo>();
    public int max_model_num = 5;
    // Use this for initialization
    void Awake () {
        instance = this;
    }
    void Start()
    {
        // measure_plane must be assigned in the inspector, since it is hidden here
        // unconditionally.
        measure_plane.SetActive(false);
    }
    // Update is called once per frame
    void Update () {
		
	}
    public void removeModels()
    {
        // Removes at most one entry per call, the oldest id at index 0, and only while the list is
        // longer than max_model_num: with 7 ids and max 5, one call leaves 6.
        if (ar_model_id_list.Count > max_model_num)
        {
            display_modelinfo_dict.Remove(ar_model_id_list[0]);
            ar_model_id_list.RemoveAt(0);
        }
    }
    public bool setParentGameObject(GameObject par)
    {

        // Returns true on every path; son, if set, is moved under the new parent.
        parent = par;
        if (son != null)
        {
            son.transform.parent = parent.transform;
        }
        return true;
    }
    //隐藏模型
    public void disableCurrentSonObject()
    {
        if (currentModelInfo != null)
        {
            currentModelInfo.setActive(false);
        }
    }
    public void showMeasureResult(bool _ismeasure)
    {
        if (currentModelInfo == null) return;
        // Ignored mid-download; the null checks below cover a model or measure box not yet made.
        if (currentModelInfo.downloadState == ProductARModelInfo.DownloadState.Downloading)
        {
            Debug.Log("showMeasureResult(bool _ismeasure), currentModelInfo is still downloading!!!");
            return;
        }
        if (_ismeasure)
        {
            if (currentModelInfo.size_object != null) currentModelInfo.size_object.SetActive(true);
            if (currentModelInfo.model_object != null) currentModelInfo.model_object.SetActive(false);
        }
        else
        {
            if (currentModelInfo.size_object != null) currentModelInfo.size_object.SetActive(false);
            if (currentModelInfo.model_object != null) currentModelInfo.model_object.SetActive(true);
        }
    }
    public static GameObject cloneGameObject(float width, float length, GameObject _measure_plane)
    {
        if (_measure_plane != null)
            return Instantiate(_measure_plane, _measure_plane.transform.position, _measure_plane.transform.rotation);
        else return null;
    }
    public bool displayGameObjectFromAssetBundle(ProductPara _para)
    {
        Debug.Log("address is " +  StaticFunctionList.getAbURLForAssetBundle(_para.product_id));
        if (display_modelinfo_dict != null)
        {//在已经建立的Model中查找
            if (display_modelinfo_dict.ContainsKey(_para.product_id))
            {
                //模型已加载过
                if (currentModelInfo != null)
                {
                    if (string.Equals(currentModelInfo.modelname, _para.product_id))
                    {
                        //如果加载的模型就在显示，则不改变显示状态
                        currentModelInfo.displayWhendownLoaded = true;
                        return true;
                    }
                    currentModelInfo.setActive(false);
                }
                // Switches to a cached model: the previous one is hidden and this one shown.
                currentModelInfo = display_modelinfo_dict[_para.product_id];
                currentModelInfo.displayWhendownLoaded = true;
                currentModelInfo.setActive(true);
                return true;
            }
        }
        //找不到时新建
        if (currentModelInfo != null)
        {
            currentModelInfo.displayWhendownLoaded = false;
            currentModelInfo.setActive(false);
        }
        // New models are parented under the current parent; the downloaded model appears only if
        // displayWhendownLoaded is still true when the download completes.
        currentModelInfo = new ProductARModelInfo(_para, parent);
        currentModelInfo.setMeasureObject(_para.product_width, _para.product_length, measure_plane);

        display_modelinfo_dict.Add(_para.product_id, currentModelInfo);
        // The coroutine runs on this MonoBehaviour, so deactivating its GameObject or destroying
        // it stops the download.
        StartCoroutine(currentModelInfo.downloadBundleDirectFromInternet());
        return true;
        
        
    }
}
