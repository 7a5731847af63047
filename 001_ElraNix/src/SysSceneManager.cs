/*
 * Loads scenes for the app's flows. Static helpers jump straight to the relogin, start or effect
 * scenes and set the screen orientation. The instance methods are reached through the singleton
 * set in Awake, and they build a house scene and its furniture from asset bundles already on disk.
 * The 3D path reads the selected house from UserConfig and finds the bundle's local file through
 * DBManager's download table. It loads the bundle with WWW, loads and activates its single scene
 * while driving UILoadingDialog progress, then passes the first-person pose to ViewManager.
 * LoadModel fills a given parent with product instances, one bundle per model, each placed from
 * the design plan's stored transforms.
 */
using FrameWork;
using FrameWork.Sys;
using iBoxDB.LocalServer;
using ElraNix.Data;
using ElraNix.DataNotConfuser;
using ElraNix.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Scene names passed to SceneManager; StartScene is also the name that makes
/// OnlyDestroyWithStartScene objects destroy themselves.
/// </summary>
public class ConstSceneName
{
    /// <summary>
    /// 开始场景
    /// </summary>
    public const string StartScene = "start";

    /// <summary>
    /// VR效果场景名
    /// </summary>
    public const string InitVRScene = "InitVR";

    /// <summary>
    /// AR效果场景名
    /// </summary>
    public const string InitARScene = "MergeApp2";
}

/// <summary>
/// 场景管理器
/// </summary>
public class SysSceneManager : MonoBehaviour
{
    private static SysSceneManager s_instance;
    private AsyncOperation async;

    /// <summary>
    /// Unlike the Sys components, this accessor never creates an instance. It returns the one set
    /// in Awake, or logs an error and returns null when no scene object has woken yet.
    /// </summary>
    public static SysSceneManager instance
    {
        get
        {
            if (s_instance)
                return s_instance;
            else
            {
                Debug.LogError("error: no find instance");
                return null;
            }
        }
    }

    private void Awake()
    {
        s_instance = this;
    }

    #region 静态方法

    /// <summary>
    /// 重新登录
    /// </summary>
    public static void GotoReLogin()
    {
        //跳转登录前停止自动登录
        PlayerPrefs.SetString("IsAutoLogin", "false");
        // The auto-login flag is stored before the load so that the relogin scene reads it as off.
        SceneManager.LoadScene("ReLogin");
        SysScreenOrientation.instance.SetScreenOrientation(ScreenOrientation.Portrait);
    }

    /// <summary>
    /// 转场至合成场景
    /// </summary>
    public static void GoToStartScene()
    {
        SceneManager.LoadScene(ConstSceneName.StartScene);
    }

    /// <summary>
    /// 转场到效果展示场景
    /// </summary>
    public static void GotoScene_Effect()
    {
        SceneManager.LoadScene("Effect");
        SysScreenOrientation.instance.SetScreenOrientation(ScreenOrientation.LandscapeLeft);
        ViewManager.instance.Recover();
    }
    #endregion

    #region 载入3D场景
    /// <summary>
    /// Takes the scene address from the house's design plan when there is one, otherwise from the
    /// house message itself. UrlManager then turns it into the address that LoadSceneHouse looks up
    /// in the download table.
    /// </summary>
    public void Load3DWorld()
    {
        // 判断使用近期参考方案，还是使用设计方案
        var houseDesign = UserConfig.selectHouseDetailsData.house_mes.GetHouseDesign();
        string url = "";
        if (!ReferenceEquals(houseDesign, null))
        {
            url = houseDesign.housemessage.GetAssetSceneUrl();
        }
        else
        {
            url = UserConfig.selectHouseDetailsData.house_mes.GetAssetSceneUrl();
        }
        LoadSceneHouse(UrlManager.GetSceneDataUrl(url));
    }
    /// <summary>
    /// 异步载入贴图场景 ---3D
    /// </summary>
    /// <param name="url"></param>
    public void LoadSceneHouse(string url)
    {
        StartCoroutine(LoadSceneHouseThread(url));
    }

    /// <summary>
    /// Waits two seconds, then finds the downloaded bundle and loads it (0 to 70% of the bar). It
    /// loads the bundle's single scene with activation held back (70 to 97%), activates it, stops
    /// the scan prompt, switches to landscape and enters 3D at the stored pose.
    /// </summary>
    IEnumerator LoadSceneHouseThread(string url)
    {
        //等待3D上一个场景数据清理完成,且数据库清理完毕
        yield return new WaitForSeconds(2f);
        // Keeps the screen from dimming while the load runs.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        UILoadingDialog.instance.Show("正在加载");

        DB_Table_DownFileInfo downInfo = DBManager.instance.Select_DownFile_WithUrl(url);

        if (ReferenceEquals(downInfo, null))
        {
            UILoadingDialog.instance.Hide();
            UIMaskDialog.instance.Hide();
            Debug.LogError("error:未找到对应的场景-" + url);
            if (UIScanCode.instance)
                UIScanCode.instance.Reset();
            // A throw inside a coroutine ends it and logs the exception, so the dialogs are hidden
            // and the scan view is reset before the throw.
            throw new Exception("场景地址错误");
        }

        // Any state other than DownSuccess stops the load with an exception.
        if (downInfo.downState != (int)DB_Table_DownFileInfo.DownState.DownSuccess)
        {
            UIMaskDialog.instance.Hide();
            UILoadingDialog.instance.Hide();
            downInfo = DBManager.instance.Select_DownFile_WithUrl(url);
            Debug.LogError("### error:下载出错-" + downInfo.url);
            downInfo.downState = (int)DB_Table_DownFileInfo.DownState.DownLoadError;

            throw new Exception("下载出错");
        }

        string www_url = "file://" + downInfo.localpath + "/" + downInfo.filename;

        WWW www = WWW.LoadFromCacheOrDownload(www_url, 0);

        while (!www.isDone)
        {
            UILoadingDialog.instance.SetProgress(www.progress * 0.7f);
            yield return new WaitForSeconds(0.1f);
        }
        if (!ReferenceEquals(www.error, null))
        {
            UIMaskDialog.instance.Hide();
            UILoadingDialog.instance.Hide();
            Debug.LogError("error:导入场景错误:" + www.error);
            if (UIScanCode.instance)
                UIScanCode.instance.Reset();
            yield break;
        }
        AssetBundle bundle = www.assetBundle;
        // A bundle that does not load is reported to the user as not matching the current version.
        if (!bundle)
        {
            Debug.LogError("error: no find assetBundle-最可能是该资源与APP版本或平台不匹配");
            if (UIScanCode.instance)
                UIScanCode.instance.Reset();
            UIMessageShowDialog.instance.Show("资源不符合当前版本");

            UIMaskDialog.instance.Hide();
            UILoadingDialog.instance.Hide();
            throw new Exception("版本不符合");
        }

        string[] sceneNames = bundle.GetAllScenePaths();
        // The bundle must hold exactly one scene. With zero or several, a message shows for a
        // second, the dialogs close and the bundle is unloaded without loading anything.
        if (ReferenceEquals(null, sceneNames) || sceneNames.Length != 1)
        {
            if (UIScanCode.instance)
                UIScanCode.instance.Reset();
            UIMessageShowDialog.instance.Show("Oops，场景出错！");
            yield return new WaitForSeconds(1f);
            UIMaskDialog.instance.Hide();
            UILoadingDialog.instance.Hide();
            Debug.LogError("没有场景，或场景过多");
            bundle.Unload(false);
            yield break;
        }
        // The scene name is the path's file name without extension: Assets/Scenes/House.unity
        // loads House.
        async = SceneManager.LoadSceneAsync(Path.GetFileNameWithoutExtension(sceneNames[0]));
        // With activation held back, reported progress stops at 0.9, which is why the loop waits
        // for 0.9 rather than 1.
        async.allowSceneActivation = false;
        while (async.progress < 0.9f)
        {
            // Scene loading fills 70% to 97%: progress 0.5 shows 0.85, and the 0.9 cap shows 0.97.
            UILoadingDialog.instance.SetProgress(0.7f + async.progress * 0.3f);
            yield return new WaitForEndOfFrame();
        }

        async.allowSceneActivation = true;
        // After activation is allowed, ten frames step the bar from 0.97 to 1.06 in steps of 0.01.
        for (int i = 0; i < 10; i++)
        {
            UILoadingDialog.instance.SetProgress((97 + i) * 0.01f);
            yield return new WaitForEndOfFrame();
        }

        //关闭操作提示
        if (UIScanCode.instance)
            UIScanCode.instance.StopCode();

        SysScreenOrientation.instance.SetScreenOrientation(ScreenOrientation.LandscapeLeft);

        yield return new WaitForEndOfFrame();
        // Waiting on the operation resumes only after the scene has activated, so the character
        // set-up below runs in the new scene.
        yield return async;

        // 创建3D角色
        var houseDesign = UserConfig.selectHouseDetailsData.house_mes.GetHouseDesign();

        // Without a design plan, the pose keeps its default values.
        ViewManager.FirstCharacterPostion firstCharacterPos = new ViewManager.FirstCharacterPostion();
        if (!ReferenceEquals(houseDesign, null))
        {
            firstCharacterPos.pos = GalbevelMath.ConvertArrayToVector3(houseDesign.firstpersondata.position);
            firstCharacterPos.rot = GalbevelMath.ConvertArrayToQuaternion(houseDesign.firstpersondata.rotation);
        }
        // default参数为true，刚进入3D不会显示Effect_Preview
        // 载入默认场景也不会显示Effect_Preview
        ViewManager.instance.Goto3D(true, firstCharacterPos, false);

        // Unloading with false frees the bundle but keeps the objects already loaded from it,
        // including the active scene.
        bundle.Unload(false);
    }
    #endregion

    /// <summary>
    /// 创建本地模型
    /// </summary>
    /// <param name="root"></param>
    public void LoadSceneModel(GameObject root)
    {
        StartCoroutine(LoadModel(root));
    }

    /// <summary>
    /// 加载3D模型
    /// </summary>
    /// <param name="partent"></param>
    /// <returns></returns>
    IEnumerator LoadModel(GameObject partent)
    {
        //根据户型的设计方案创造载物
        var houseDesign = UserConfig.selectHouseDetailsData.house_mes.GetHouseDesign();
        // Nothing is built when the house has no design plan.
        if (ReferenceEquals(houseDesign, null))
            yield break;

        // Each product gets an empty holder under the given parent, named by product id. Its
        // instances are loaded one after another, each waiting for its bundle before the next
        // starts.
        foreach (var item in houseDesign.productinstancelist)
        {
            GameObject produceRoot = new GameObject();
            produceRoot.transform.SetParent(partent.transform);

            produceRoot.name = item.productid;
            foreach (var instanceInfo in item.objinstance)
            {
                #region 通过bundle加载
                GameObject prefab = null;
                string assetname = Path.GetFileNameWithoutExtension(item.modelname);

                // The lambda receives the instantiated copy. If the lookup or load fails, the
                // callback never runs and prefab stays null, so that instance is skipped.
                yield return StartCoroutine(GetInstanceProduct_WithName(assetname, product => prefab = product));

                if (prefab == null)
                {
                    continue;
                }
                #endregion

                // The placement values are local to the product holder and come from the
                // instance's position, rotation and scale arrays.
                GameObject productOne = prefab;
                productOne.transform.name = assetname;
                productOne.transform.SetParent(produceRoot.transform);
                productOne.transform.localPosition = GalbevelMath.ConvertArrayToVector3(instanceInfo.position);
                productOne.transform.localRotation = GalbevelMath.ConvertArrayToQuaternion(instanceInfo.rotation);
                productOne.transform.localScale = GalbevelMath.ConvertArrayToVector3(instanceInfo.scale);

                #region 初始化单品数据
                // 初始化模型信息
                var pm = productOne.GetComponent<ProductModel>();
                // Reuses a ProductModel already on the model or adds one, then gives it a new info
                // object. The component holds that reference, so the assignments below still reach
                // it.
                if (ReferenceEquals(pm, null))
                {
                    pm = productOne.AddComponent<ProductModel>();
                }
                var productModelInfo = new ProductModel.ProductModelInfo();
                pm.modelInfo = productModelInfo;

                // Adds a box collider only when the model has no collider of any kind.
                if (ReferenceEquals(productOne.GetComponent<Collider>(), null))
                {
                    productOne.AddComponent<BoxCollider>();
                }

                // 模型全局ID
                productModelInfo.modelGlobalID = instanceInfo.name;
                productModelInfo.productname = item.modelname;

                // 3D单品层共同信息
                productModelInfo.key = item.productid;
                // Records the placement just applied, as local values relative to the product
                // holder.
                productModelInfo.modelParentLocalPostion = productOne.transform.localPosition;
                productModelInfo.modelParentLocalRotation = productOne.transform.localRotation;
                productModelInfo.modelParentLocalScale = productOne.transform.localScale;
                #endregion
            }
        }

    }

    /// <summary>
    /// 得到3D实例
    /// </summary>
    /// <param name="name"></param>
    /// <param name="callback">取得实例后回调</param>
    IEnumerator GetInstanceProduct_WithName(string name, Action<GameObject> callback)
    {
        // Looks up the download record by asset name plus .assetBundle: Sofa gives
        // Sofa.assetBundle.
        var downInfor = DBManager.instance.Select_DownFile_WithModeName(name + ".assetBundle");
        if (ReferenceEquals(downInfor, null))
        {
            Debug.LogError("数据库未找到对应的模型->> " + name);
            yield break;
        }

        string url = "file://" + downInfor.localpath + "/" + downInfor.filename;
        WWW www = WWW.LoadFromCacheOrDownload(url, 0);
        yield return www;

        if (!ReferenceEquals(www.error, null))
        {
            Debug.LogError("实例化模型错误www-> " + name + "->>" + www.error);
            www.Dispose();
            yield break;
        }

        var bundle = www.assetBundle;
        // The asset must have the same name as the file and be a GameObject.
        var request = bundle.LoadAssetAsync(name, typeof(GameObject));
        yield return request;
        if (request.asset == null)
        {
            Debug.LogError("资源文件未找到响应模型-> " + name);
        }
        else
        {
            // The callback gets a new instance, not the asset itself, so unloading the bundle with
            // false leaves that instance intact.
            callback(GameObject.Instantiate(request.asset as GameObject));

            bundle.Unload(false);
            www.Dispose();
        }

        yield break;

    }
}
