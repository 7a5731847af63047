/*
 * Downloads an asset bundle, loads the first scene it holds, and shows progress on a slider.
 * LoadAssetBegin clears the download cache, shows the "LoadSlider" UI and starts the LoadAsset
 * coroutine. That coroutine fills the slider's first 30% during download and the rest during scene
 * loading. It then unloads the bundle, removes the slider, loads a hidden "contentUI" and sends
 * the "loadend" event. The nested AssetLoad downloads a bundle and keeps one asset from it in obj,
 * and CheckAsset drops a bundle from the cache dictionary.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using PelteVio;

using System.IO;
public class AssetBundleLoader : SingletonBehaviour<AssetBundleLoader>
{

    //待用
    public class AssetLoad : SingletonBehaviour<AssetLoad>
    {
        /// <summary>  
        /// 加载完成的资源  
        /// </summary>  
        private UnityEngine.Object obj;
        /// <summary>  
        /// 资源地址  
        /// </summary>  
        private string url;
        /// <summary>  
        /// 版本  
        /// </summary>  
        private int version;
        /// <summary>  
        /// 资源名字  
        /// </summary>  
        private string assetName;
        /// <summary>  
        /// 类似Resources路径  
        /// </summary>  
        private string path;
        /// <summary>  
        /// 构造函数  
        /// </summary>  
        /// <param name="url">地址.</param>  
        /// <param name="version">版本.</param>  
        /// <param name="assetName">资源名.</param>  
        /// <param name="path">Path.</param>  
        public AssetLoad(string url, int version, string assetName, string path)
        {
            this.url = url;
            this.version = version;
            this.assetName = assetName;
            this.path = path;
        }

        /// <summary>  
        /// 初始化加载  
        /// </summary>  
        public void InitLoad()
        {
            StartCoroutine(LoadBundle());
        }
        /// <summary>  
        /// 下载AB包，并加载资源  
        /// </summary>  
        /// <returns>The bundle.</returns>  
        IEnumerator LoadBundle()
        {
            obj = null;
            WWW www;
            // With compression on, it waits for the cache, then downloads through it, keyed on url
            // and version; otherwise it downloads directly.
            if (Caching.compressionEnabled)
            {
                while (!Caching.ready) yield return null;
                www = WWW.LoadFromCacheOrDownload(url, version);
            }
            else
            {
                www = new WWW(url);
            }
            yield return www;
            if (www.error != null)
            {
                Debug.LogError(www.error);
                www.Dispose();
            }
            else
            {
                AssetBundle bundle = www.assetBundle;
                www.Dispose();
                www = null;
                // A null or empty asset name falls back to the bundle's main asset.
                if (assetName == "" || assetName == null)//资源名不存在时  
                {
                    obj = bundle.mainAsset;//用webtool打ab包的时候，ab包体的名称就是.prefab文件的名称  
                }
                else
                {
                    obj = bundle.LoadAsset(assetName, typeof(UnityEngine.Object));//获取资源   
                }
                // Passing false frees the bundle's data but keeps the asset already held in obj.
                bundle.Unload(false);
            }
        }

    }


    AsyncOperation async;
    GameObject assetObj;
    public GameObject AssetLoadObj
    {

        set
        {
            assetObj = value;
        }
        get
        {
            return assetObj;
        }

    }

    GameObject slider;

    AsyncOperation aop;

    Dictionary<string, WWW> cache = new Dictionary<string, WWW>();
    void Awake()
    {

    }
    void Start()
    {




    }

    public void LoadAssetBegin(string path)
    {

        // If the first clear fails it is tried once more, and the second result is not checked.
        bool clearOK = Caching.ClearCache();
        if (!clearOK)
        {
            Caching.ClearCache();
        }

        slider = new GameObject();
        // The loaded UI must carry a Slider component, because LoadAsset reads one from it.
        slider = GalbevelUIManager.Instance.LoadUI("LoadSlider", CanvasType.normalUICanvas);

        StartCoroutine(LoadAsset(path));
    }


    /// <summary>
    /// 加载Asset资源包
    /// </summary>
    /// <param name="path"></param>
    /// <returns></returns>
    IEnumerator LoadAsset(string path)
    {

        Slider m_Slider=slider.GetComponent<Slider>();
      

        // Version 0 is the cache key, so each path is cached as a single version.
        WWW www = WWW.LoadFromCacheOrDownload(path, 0);

        www.threadPriority = ThreadPriority.Low;

        while (!www.isDone)
        {
            // Download progress fills 0 to 0.3 of the slider; for example, progress 0.5 shows
            // 0.15.
            m_Slider.value = www.progress*0.3f;
            Debug.Log("www Progress: " + www.progress);
            yield return new WaitForEndOfFrame();
        }
        yield return www;
        if (www.error != null)
        {
            Debug.LogError(www.error);
            www.Dispose();
            Destroy(slider);
            yield break;
        }

        AssetBundle bundle = www.assetBundle;
        string[] sceneList = bundle.GetAllScenePaths();
        // Only the first scene path is used, loaded by its file name without extension, so the
        // bundle needs at least one scene.
        aop = SceneManager.LoadSceneAsync(Path.GetFileNameWithoutExtension(sceneList[0]));
        // With activation held back, progress stops near 0.9, which is why the loop below ends at
        // 0.89.
        aop.allowSceneActivation = false;
        aop.priority = 0;

        while (!(aop.isDone) && aop.progress < 0.89f)
        {

            // Scene progress fills 0.3 to 1; for example, 0.5 shows 0.65, and about 0.9 shows
            // 0.93.
            m_Slider.value = 0.3f+(aop.progress*0.7f);

            Debug.Log("Load Progress: " + aop.progress);

            yield return new WaitForEndOfFrame();
        }
        aop.allowSceneActivation = true;

     

        // The slider then rises 0.01 per frame, so from 0.93 it reaches 1 after about seven
        // frames.
        while (m_Slider.value<1)
        {

            m_Slider.value += 0.01f;
            yield return new WaitForEndOfFrame();
        }

        www.assetBundle.Unload(false);
        Destroy(slider);

        GalbevelUIManager.Instance.LoadUI("contentUI", CanvasType.normalUICanvas).SetActive(false);
        PelteVio.PelteVio.SendEvent("loadend", null);



        yield break;


    }

    void CheckAsset(string assetName)
    {
        // An entry is removed only when the name is in the cache, and its bundle is unloaded first
        // when present.
        if (cache.Count > 0)
        {
            WWW cached;
            if (cache.TryGetValue(assetName, out cached))
            {
                if (cached.assetBundle != null)
                {
                    cached.assetBundle.Unload(false);
                }
                cache.Remove(assetName);
            }
        }
    }






}
