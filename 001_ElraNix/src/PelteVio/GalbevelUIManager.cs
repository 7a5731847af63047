/*
 * Keeps one shared manager that instantiates UI prefabs from Resources, caches each instance by
 * name in one dictionary, and hides, finds or destroys them by that name. LoadUI is the entry
 * point. It purges entries whose objects were destroyed, instantiates the prefab under a chosen
 * canvas on the first request, and reactivates the cached instance on later requests. The canvas
 * properties must be assigned before LoadUI places anything under them. Textures are cached
 * separately by name, and LoadArScene is a coroutine that downloads an asset bundle holding one
 * scene and switches to it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace PelteVio
{
    /// <summary>
    /// 切换场景的地方，以及与各个commonUI的view有关联的地方
    /// 卸载了资源应该是
    /// </summary>
    public class GalbevelUIManager
    {
        //为了方便管理，UI面板全部定为单例模式
        private GalbevelUIManager()
        {
            _memoryHash = new Hashtable();
            _uiDict = new Dictionary<string, GameObject>();
            iconList = new Dictionary<string, Texture2D>();
        }

        //设置icon图片的资源列表，库存
        private Dictionary<string, Texture2D> iconList;
        /// <summary>
        /// Maps a UI name to its live instance. LoadUI, DataObj and GetUIRoot add entries, and the
        /// destroy and remove methods take them out. An entry can still point at a destroyed object
        /// until the next LoadUI purges it.
        /// </summary>
        private Dictionary<string, GameObject> _uiDict;
        private GameObject _dataObj;
        private GameObject _camera2D;
        private GameObject _arCamera;
        private GameObject _tipsUICanvas;
        private GameObject _normalUICanvas;
        private Hashtable _memoryHash;
        /// <summary>
        /// Holds the scene load started by LoadArScene, so its activation can be released once the
        /// progress count finishes.
        /// </summary>
        private AsyncOperation async;

        /// <summary>
        /// 缓存ar相机
        /// </summary>
        public GameObject DataObj
        {
            get
            {
                // Unity's overloaded == treats a destroyed object as null, so a destroyed AR
                // object is loaded again. CanvasType.none leaves it at the scene root, and it is
                // also cached in UIDict under the name AR.
                if (_dataObj == null)
                    _dataObj = LoadUI("AR", CanvasType.none);
                return _dataObj;
            }
            set { _dataObj = value; }
        }

        public GameObject ArCameraObj
        {
            get { return _arCamera; }
            set { _arCamera = value; }
        }

        /// <summary>
        /// 在MiaoCommand里面找到canvas
        /// </summary>
        // 系统菜单的ui
        public GameObject NormalUICanvas
        {
            get { return _normalUICanvas; }
            set { _normalUICanvas = value; }
        }

        /// <summary>
        /// 在MiaoCommand里面找到canvas
        /// </summary>
        //loadingUI
        public GameObject TipsUICanvas
        {
            get { return _tipsUICanvas; }
            set { _tipsUICanvas = value; }
        }

        private static GalbevelUIManager instance;

        public static GalbevelUIManager Instance
        {
            get
            {
                // Created on first access and then kept; nothing in this class resets it.
                if (instance == null)
                {
                    instance = new GalbevelUIManager();
                }
                return instance;
            }
        }

        //缓存最后一个场景，作为跳转时的对比，作为回不去加载前的场景的解决方案
        private string _lastSceneName;
        public string LastSceneName
        {
            get { return _lastSceneName; }
            set { _lastSceneName = value; }
        }

        /// <summary>
        /// 用于当前场景ui
        /// </summary>
        public Dictionary<string, GameObject> UIDict
        {
            get { return _uiDict; }
        }

        /// <summary>
        /// 获取2D相机
        /// </summary>
        public GameObject Camera2D
        {
            get
            {
                // Resolved lazily and cached. While the lookup fails it returns null and tries
                // again on the next read.
                if (_camera2D == null)
                {
                    if (_memoryHash.Contains("ui_root"))
                    {
                        // PathConst.ui_camera names a child of the object stored under ui_root, so
                        // Transform.Find searches that object's children by name.
                        Transform cameraTr =
                            (_memoryHash["ui_root"] as GameObject).transform.Find(PathConst.ui_camera);
                        if (cameraTr != null)
                        {
                            _camera2D = cameraTr.gameObject;
                        }
                    }
                }
                return _camera2D;
            }
        }

        //Voice模式下没有ui，全部关掉
        public void HideUI(string uiName)
        {
            // Only deactivates the object. The entry stays, so a later LoadUI with the same name
            // reactivates this instance instead of creating a new one.
            if (UIDict.Count > 0)
            {
                if (UIDict.ContainsKey(uiName))
                {
                    UIDict[uiName].SetActive(false);
                }
            }
        }

        /// <summary>
        /// 根据factory和command的input名字去取view
        /// </summary>
        /// <param name="uiName"></param>
        public GameObject FindUIByName(string uiName)
        {
            // Returns null for an unknown name. A known name whose object was destroyed elsewhere
            // returns a Unity-null reference until LoadUI purges it.
            if (UIDict.Count > 0)
            {
                if (UIDict.ContainsKey(uiName))
                {
                    return UIDict[uiName];
                }
                else
                {
                    return null;
                }
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 销毁单个UI
        /// </summary>
        /// <param name="uiName"></param>
        public void DestoryUI(string uiName)
        {
            if (UIDict.Count > 0)
            {
                if (UIDict.ContainsKey(uiName))
                {
                    // The entry is removed before destruction, so the next LoadUI for this name
                    // instantiates a fresh copy rather than returning the dying object.
                    GameObject go = UIDict[uiName];
                    UIDict.Remove(uiName);
                    DestoryUI(go, 0);
                }
            }
        }
        /// <summary>
        /// 销毁单个UI
        /// </summary>
        /// <param name="uiName"></param>
        public void DestoryUI(string uiName, float time)
        {
            if (UIDict.Count > 0)
            {
                if (UIDict.ContainsKey(uiName))
                {
                    GameObject go = UIDict[uiName];
                    UIDict.Remove(uiName);
                    // time is the delay in seconds passed to GameObject.Destroy; the object stays
                    // in the scene until that delay runs out.
                    DestoryUI(go, time);
                }
            }
        }

        /// <summary>
        /// 销毁单个UI
        /// </summary>
        /// <param name="obj"></param>
        public void DestoryUI(GameObject obj, float time = 0)
        {
            // Both branches pass time to Destroy; with 0 the object goes at the end of the current
            // frame. This overload leaves UIDict alone, so a cached UI passed here keeps its entry
            // until CheckNullUI drops it.
            if (time > 1)
            {
                GameObject.Destroy(obj, time);
            }
            else
            {
                GameObject.Destroy(obj, time);
            }
        }

        /// <summary>
        /// 加载资源包里的物体
        /// </summary>
        /// <param name="uiName">预制件名字</param>
        /// <returns></returns>
        public GameObject LoadUI(string uiName, CanvasType canvasType = CanvasType.normalUICanvas)
        {
            // Purging first means a name whose object was destroyed outside this class is treated
            // as absent and is instantiated again.
            CheckNullUI(uiName);
            if (!UIDict.ContainsKey(uiName))
            {
                // The path is relative to a Resources folder. For example, PathConst.MainUI gives
                // Prefabs/Main_menu_UI.
                string path = PathConst.Path_Prefabs + uiName;
                Transform tr = null;
                //数据UI都挂载在normal这个canvas上
                switch (canvasType)
                {
                    case CanvasType.none:
                        tr = null;
                        break;
                    case CanvasType.normalUICanvas:
                        // NormalUICanvas, or TipsUICanvas in the next case, must be assigned
                        // first; otherwise reading transform throws NullReferenceException.
                        tr = NormalUICanvas.transform;
                        break;
                    case CanvasType.tipsUICanvas:
                        tr = TipsUICanvas.transform;
                        break;
                }

                GameObject go;
                if (tr == null)
                {
                    go = MonoBehaviour.Instantiate(Resources.Load(path)) as GameObject;
                }
                else
                {
                    // worldPositionStays false keeps the prefab's local position, rotation and
                    // scale relative to the canvas.
                    go = MonoBehaviour.Instantiate(Resources.Load(path), tr, false) as GameObject;
                }
                // Renaming drops Unity's (Clone) suffix, so the object name matches its dictionary
                // key.
                go.name = uiName;
                UIDict.Add(uiName, go);

            }
            // A cached instance is returned as is, and its parent is not changed even if
            // canvasType differs from the first call.
            GameObject obj = UIDict[uiName];
            obj.name = uiName;
            obj.SetActive(true);
            //面板不要忘记，从内存中卸载
            Resources.UnloadUnusedAssets();
            return obj;
        }

        /// <summary>
        /// Same caching and reactivation as the other LoadUI, but with an explicit parent. A null
        /// parent puts the new object at the scene root.
        /// </summary>
        public GameObject LoadUI(string uiName, Transform parentTransform)
        {
            CheckNullUI(uiName);
            if (!UIDict.ContainsKey(uiName))
            {
                string path = PathConst.Path_Prefabs + uiName;
                GameObject go;
                if (parentTransform == null)
                {
                    go = MonoBehaviour.Instantiate(Resources.Load(path)) as GameObject;
                }
                else
                {
                    Debug.Log("parentTransform is not null!，when load ui :" + uiName);
                    go = MonoBehaviour.Instantiate(Resources.Load(path), parentTransform, false) as GameObject;
                }
                go.name = uiName;
                UIDict.Add(uiName, go);

            }
            GameObject obj = UIDict[uiName];
            obj.name = uiName;
            obj.SetActive(true);
            //面板不要忘记，从内存中卸载
            Resources.UnloadUnusedAssets();
            return obj;
        }

        private void CheckNullUI(string uiName)
        {
            if (UIDict.Count > 0)
            {
                // Keys are copied first because removing from a Dictionary while enumerating it
                // throws InvalidOperationException.
                List<string> listKey = new List<string>(UIDict.Keys);

                foreach (var item in listKey)
                {
                    GameObject go = UIDict[item];
                    // Unity's == null is true for destroyed objects, so this drops every entry
                    // whose UI was destroyed by any means.
                    if (go == null)
                    {
                        UIDict.Remove(item);

                    }
                }
            }
        }


        /// <summary>
        /// 获取并缓存ui_root
        /// </summary>
        /// <returns></returns>
        public GameObject GetUIRoot()
        {

            // GameObject.Find only finds active objects. If none is found, nothing is cached and
            // null is returned, and the next call searches again.
            if (!UIDict.ContainsKey(PathConst.ui_root))
            {
                GameObject go = GameObject.Find(PathConst.ui_root);
                if (go != null)
                {
                    // The root is stored in UIDict like any UI, so RemoveAllUI destroys it too.
                    UIDict.Add(PathConst.ui_root, go.gameObject);
                }

            }
            GameObject root;
            UIDict.TryGetValue(PathConst.ui_root, out root);
            return root;
        }

        /// <summary>
        /// 退出之前移除所有UI
        /// </summary>
        public void RemoveAllUI()
        {

            if (UIDict.Count > 0)
            {
                List<string> listKey = new List<string>(UIDict.Keys);

                foreach (var item in listKey)
                {
                    // Destroyed objects are not passed to Destroy, but their keys are still
                    // removed, so the dictionary ends empty.
                    GameObject go = UIDict[item];
                    if (go != null)
                    {
                        DestoryUI(go);
                    }
                    UIDict.Remove(item);
                }
            }
        }

        /// <summary>
        /// 加载资源包里的图片
        /// </summary>
        /// <param name="name">图片名字</param>
        /// <returns></returns>
        public Texture2D LoadTexture(string name)
        {

            // A missing texture is cached as null, so later calls for that name return null
            // without loading again.
            if (!iconList.ContainsKey(name))
            {
                // For example, a name logo is loaded from texture/logo under a Resources folder.
                string path = PathConst.Path_Texture + name;
                Texture2D texture = Resources.Load(path) as Texture2D;
                iconList.Add(name, texture);
            }
            return iconList[name];
        }

        /// <summary>
        /// 退出之前移除所有图片
        /// </summary>
        public void RemoveAllTexture()
        {
            if (iconList.Count > 0)
            {
                List<string> listKey = new List<string>(iconList.Keys);

                foreach (var item in listKey)
                {
                    Texture2D texture = iconList[item];
                    if (texture != null)
                    {
                        // Each loaded texture is unloaded from memory before its key is removed,
                        // leaving iconList empty.
                        Resources.UnloadAsset(texture);
                    }
                    iconList.Remove(item);
                }
            }
        }

        /// <summary>
        /// 加载场景AR资源
        /// </summary>
        /// <param name="path">Path.</param>
        public IEnumerator LoadArScene(string path)
        {
            // Version 0 is the cache version passed to LoadFromCacheOrDownload. The coroutine
            // waits at the next line until the download or cache read ends.
            WWW www = WWW.LoadFromCacheOrDownload(path, 0);
            yield return www;
            if (www.error != null)
            {
                Debug.Log("### 导入场景错误www-> " + www.error);
                Debug.Log("### 导入场景错误www-> " + path);

            }
            else
            {
                AssetBundle assetBundle = www.assetBundle;
                // The check below logs an error when the bundle holds no scene or more than one,
                // and loading then goes on with scenePaths[0].
                string[] scenePaths = assetBundle.GetAllScenePaths();

                if (scenePaths == null || scenePaths.Length != 1)
                {
                    Debug.LogError("### 没有场景，或场景过多");
                }
                // Scenes are loaded by name. For example, a path Assets/Scenes/Room.unity gives
                // Room.
                async = SceneManager.LoadSceneAsync(Path.GetFileNameWithoutExtension(scenePaths[0]));
                int displayProgress = 0;
                int toProgress = 0;
                // While activation is held back, Unity stops progress at 0.9 until
                // allowSceneActivation becomes true. That is why the loop waits for 0.9 rather
                // than 1.
                async.allowSceneActivation = false;
                while (async.progress < 0.9f)
                {
                    toProgress = (int)async.progress * 100;
                    yield return new WaitForEndOfFrame();
                }
                toProgress = 100;
                // displayProgress rises by one per frame, so after loading reaches 0.9 about 100
                // more frames pass before activation is released at a count of 100.
                while (displayProgress < toProgress)
                {
                    ++displayProgress;
                    if (displayProgress == 100)
                    {
                        async.allowSceneActivation = true;
                        yield return null;
                    }
                    yield return new WaitForEndOfFrame();
                }
                // The scene's objects stay once it is in; the bundle is unloaded so that a later
                // load of the same bundle can load it again.
                yield return async;
                assetBundle.Unload(false);
            }
            // Runs after both the error path and the success path, releasing the WWW object.
            www.Dispose();

        }
    }
}
