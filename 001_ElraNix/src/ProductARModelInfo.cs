/*
 * Holds one downloadable AR product model and the scene objects made for it. Each constructor
 * creates an empty parent object named after the model under the given grand parent.
 * downloadBundleDirectFromInternet, run as a coroutine by its manager, fetches the asset bundle
 * and instantiates the model under that parent. It moves downloadState from Notstart through
 * Downloading to Downloaded or DownloadWithError. setActive and displayWhendownLoaded decide
 * whether the model shows, both now and when a pending download finishes.
 */
using System.Collections.Generic;
using System.Collections;
using System;
using UnityEngine;
using UnityEngine.UI;
using EnhancedScrollerDemos.MultipleCellTypesDemo;


public class ProductARModelInfo
{
    private string url;
    public string modelname;
    private int version;
    public int width;
    public int length;
    private int height;

    public GameObject grand_parent = null;
    public GameObject parent_object = null;
    public GameObject model_object = null;
    public GameObject size_object = null;


    public WWW www;

    public enum DownloadState
    {
        Notstart, Downloading, Downloaded, DownloadWithError
    }

    private Vector3 orginal_position;
    private Vector3 orginal_rotation;
    private Vector3 current_position;
    private Vector3 current_rotation;
    public enum DisplayState
    {
        Hide,       DisplayFurniture,       DisplayMeasurePlane
    }
    /// <summary>
    /// Updated only by setActive: DisplayFurniture after activation, Hide after deactivation.
    /// </summary>
    public DisplayState mDisplayState = DisplayState.Hide;
    private string error_info = null;
    public DownloadState downloadState = DownloadState.Notstart;
    /// <summary>
    /// Whether the parent object is shown once the download completes; setActive and
    /// setFurnitureActive can change it before the model exists.
    /// </summary>
    public bool displayWhendownLoaded = false;


    /// <summary>
    /// The bundle URL comes from the product id, and the cache version is fixed at 1.
    /// </summary>
    public ProductARModelInfo(ProductPara _para, GameObject _grand_parent)
    {
        url = StaticFunctionList.getAbURLForAssetBundle(_para.product_id);
        modelname = _para.product_id;
        version = 1;
        width = _para.product_width; length = _para.product_length;


        parent_object = new GameObject();
        parent_object.name = _para.product_id;
        displayWhendownLoaded = true;
        grand_parent = _grand_parent;
        if (_grand_parent != null) parent_object.transform.parent = _grand_parent.transform;
    }
    
    public ProductARModelInfo(string _url,string _modelname,int _version,int _width,int _length,GameObject _grand_parent,bool _display=true,bool _isAnimation=false)
    {
        url = _url;
        modelname = _modelname;
        version = _version;
        width = _width;  length = _length;
        
        
        parent_object = new GameObject();
        parent_object.name = _modelname;
        displayWhendownLoaded = _display;
        grand_parent = _grand_parent;
        if (_grand_parent != null) parent_object.transform.parent = _grand_parent.transform;
    }
    
    public void setModelObject(GameObject _obj) { 
        model_object = _obj;
        model_object.transform.parent = parent_object.transform;
    }

    public void setMeasureObject(float _width, float _length, GameObject _measure_plane)
    {
        if (_measure_plane == null) return;

    }

    /// <summary>
    /// Destroy takes effect at the end of the frame, so the objects remain until then.
    /// </summary>
    public void deleteModelInfo(){
        if(size_object!=null) UnityEngine.Object.Destroy(size_object);
        if (model_object != null) UnityEngine.Object.Destroy(model_object);
        if(parent_object!=null) UnityEngine.Object.Destroy(parent_object);
    }




    public void stopDownload(){

    }
    
    public void hideProgressBar(){

    }
    
    public IEnumerator downloadBundleDirectFromInternet()
    {
        Debug.Log("inside thread downloadBundleDirectFromInternet");
        downloadState = DownloadState.Downloading;
        // The version picks the cache entry: a bundle already cached for this URL and version is
        // loaded from disk instead of downloaded.
        www = WWW.LoadFromCacheOrDownload(url, version);
        Debug.Log("yield return www");
        yield return www;
        Debug.Log("finsih download bundle with bundle name " + modelname);

        if (!www.isDone)
        {
            Debug.Log("bundle download not finised in ModelInfo5.downloadBundleDirectFromInternet() !!!");
        }
        if (www.error != null)
        {
            Debug.Log("DownloadError is " + www.error);
            error_info = www.error;
            downloadState = DownloadState.DownloadWithError;
        }
        else
        {
            AssetBundle ab = www.assetBundle;
            Debug.Log("load model name : " + modelname);
            model_object = StaticFunctionList.instantiateModel(ab, modelname);
            // Lights packed into the bundle are turned off, checking both capitalisations of the
            // name, so they do not add to the scene's lighting.
            Transform bundled_light = model_object.transform.Find("Directional light");
            if (bundled_light != null)
            {
                bundled_light.gameObject.SetActive(false);
            }
            else
            {
                bundled_light = model_object.transform.Find("Directional Light");
                if (bundled_light != null) bundled_light.gameObject.SetActive(false);
            }
            model_object.tag = StaticFunctionList.ar_object_tag;
            model_object.transform.parent = parent_object.transform;
            downloadState = DownloadState.Downloaded;
            error_info = null;
            // The model stays inactive even when the parent is shown; a later setActive(true)
            // turns it on.
            model_object.SetActive(false);
            parent_object.SetActive(displayWhendownLoaded);
            // Reattached so a grand_parent reassigned during the download is honoured.
            if (grand_parent != null) parent_object.transform.parent = grand_parent.transform;
            // Unload(false) frees the bundle but keeps the instantiated model.
            ab.Unload(false);
            www.Dispose();
        }
    }

    /// <summary>
    /// A measure box not yet made (size_object null) is left alone.
    /// </summary>
    public void setActive(bool isActive)
    {

        // Stored first, so a download still running honours the latest request.
        displayWhendownLoaded = isActive;
        
        if (model_object != null)
        {
            parent_object.SetActive(isActive);
            model_object.SetActive(isActive);
            // Showing or hiding the furniture also hides the measure box.
            if (size_object != null) size_object.SetActive(false);
        }
        if (!isActive)
        {
            if (size_object != null) size_object.SetActive(false);
        }
        if (isActive) mDisplayState = DisplayState.DisplayFurniture;
        else mDisplayState = DisplayState.Hide;
    }

    public void setFurnitureActive(bool isActive)
    {
        if (model_object != null)
        {
            model_object.SetActive(isActive);
        }
        else
        {
            // Before the model exists, any call, even with true, stops the parent from showing
            // after the download.
            displayWhendownLoaded = false;
        }
        if (size_object != null) size_object.SetActive(false);
    }
}
