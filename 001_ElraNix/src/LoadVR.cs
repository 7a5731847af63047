/*
 * Loads a house into the 3D view. The static DownAndLoadHouseDataThread fetches house details by
 * id over HTTP, stores them in UserConfig and the local database, and starts the resource
 * download. The instance path begins in Start when m_pHouseDetailsData2 was set beforehand.
 * DownloadAndLoadHouseDataThread puts that data in UserConfig and starts LoadSceneHouseThread,
 * which downloads the house's scene AssetBundle, loads its single scene asynchronously while
 * driving the loading dialog, and hands the first-person pose to ViewManager.Goto3D. CancelLoad
 * stops these coroutines, unloads sceneBundle and returns to the start scene.
 */
using UnityEngine;
using System.Collections;
using System;
using LitJson;
using FrameWork.Sys;
using System.IO;
using UnityEngine.SceneManagement;
using FrameWork.UI;
using ElraNix.UI;
using ElraNix.Data;
using BestHTTP;
using ElraNix.DataNotConfuser;

//加载VR
public class LoadVR : MonoBehaviour
{
    /// <summary>
    /// Static so a caller can set it before this component's Start, which reads it once.
    /// </summary>
    public static HouseDetailsData2 m_pHouseDetailsData2;

    AsyncOperation async;
    WWW www = null;

    public static LoadVR instance = null;

    /// <summary>
    /// The bundle being loaded, kept in a field so that CancelLoad can unload it in the middle of a
    /// load.
    /// </summary>
    AssetBundle sceneBundle = null;

    void Awake()
    {
        instance = this;
    }

    void OnDestroy()
    {
        instance = null;
    }

    // Use this for initialization
    void Start()
    {
        Debug.Log("### Start LoadVR!!!");
        // Prepares BestHTTP before any request is sent.
        BestHTTP.HTTPManager.Setup();
        if (m_pHouseDetailsData2 != null)
        {
            Debug.Log("### LoadVR.loading !!!");
            StartCoroutine(DownloadAndLoadHouseDataThread(m_pHouseDetailsData2));
        }
    }

    /// <summary>
    /// Posts the house id. Response code "1001" stores the house, saves it to the database, starts
    /// resource download and selects 3D mode. "1000", "1002" and any other code show an error or
    /// log it, then unload the system environment; a failed request unloads it too.
    /// </summary>
    public static IEnumerator DownAndLoadHouseDataThread(string _id)
    {
        // Cleared first so that a failed request leaves no selected house and no view mode.
        UserConfig.selectHouseDetailsData = null;
        UserConfig.loadViewMode = ViewMode.No;

        //加载系统环境
        SysLoad.instance.Load();

        var req = new HTTPRequest(new Uri(UrlManager.GetCodeHouseDetailsUrl()), HTTPMethods.Post);
        req.AddField("house_id", _id);
        req.Send();
        // Yielding the request waits until it finishes; with no Response the result is null, which
        // leads to the final UnLoad.
        yield return req;

        string result = req.Response != null ? req.Response.DataAsText : null;
        Debug.Log("Result:" + result);

        if (result != null)
        {
            try
            {
                // The reply is first read only for its code, then parsed again as HouseDetailsJson
                // on 1001; the outer catch also covers a reply that is not valid JSON.
                var pre = LitJson.JsonMapper.ToObject<Galbevel.Data.PreUIData>(result);
                if (pre.code.Equals("1000"))
                {
                    Debug.LogError("Error Info in HomeDetailsUI!");
                    UIMessageShowDialog.instance.Show("error: 参数错误");
                    SysLoad.instance.UnLoad();
                }
                else if (pre.code.Equals("1001"))
                {
                    try
                    {
                        var data = LitJson.JsonMapper.ToObject<HouseDetailsJson>(result);
                        UserConfig.selectHouseDetailsData = data.data;

                        if (data.data.cover == null) Debug.LogError("error: 该户型封面为空");

                        //存储数据库
                        DBManager.instance.UpdateHouseData(new DB_Table_HouseData() { id = data.data.house_mes.house_id, jsondata = LitJson.JsonMapper.ToJson(data.data) });
                        DBManager.instance.Update_BrowseHouseDataTime(data.data.house_mes.house_id);//记录浏览历史

                        // 下载资源
                        DownHouse.DownHouseData(data.data, false, false,true);

                        // Only this success path sets 3D mode and s_bIsCodeToScene.
                        UserConfig.loadViewMode = ViewMode.D3;

                        UserConfig.s_bIsCodeToScene = true;
                    }
                    catch (Exception e)
                    {
                        Debug.LogError("error:" + e);
                        SysLoad.instance.UnLoad();
                    }
                }
                else if (pre.code.Equals("1002"))
                {
                    Debug.LogError("Error->> 1002");
                    UIMessageShowDialog.instance.Show("未发现对应数据");
                    SysLoad.instance.UnLoad();
                }
                else
                {
                    Debug.LogError("error:错误的参数" + pre.code);
                    SysLoad.instance.UnLoad();
                }
            }
            catch (System.Exception e)
            {
                Debug.LogError(e.ToString());
                SysLoad.instance.UnLoad();
            }
        }
        else
        {
            SysLoad.instance.UnLoad();
        }
    }

    IEnumerator DownloadAndLoadHouseDataThread(HouseDetailsData2 _data)
    {

        Debug.Log("load vr _data json: " + JsonMapper.ToJson(_data));

        // Mode is set to No and then to D3 in the same step, before any scene is loaded.
        UserConfig.loadViewMode = ViewMode.No;

        UserConfig.selectHouseDetailsData = _data;

        UserConfig.loadViewMode = ViewMode.D3;

        StartCoroutine(LoadSceneHouseThread(_data.house_mes.GetAssetSceneUrl()));
        // InitAR is sent right after the load is started, so it fires during the loader's first
        // two-second wait, before the scene exists.
        PelteVio.PelteVio.SendEvent(PelteVio.ConstEventName.InitAR);

        yield return null;
    }

    /// <summary>
    /// 加载场景资源
    /// </summary>
    /// <param name="url"></param>
    /// <returns></returns>
    IEnumerator LoadSceneHouseThread(string url)
    {
        yield return new WaitForSeconds(2.0f); // 第一次进入场景--延迟开启ARCamera，解决晃动Bug
        // Keeps the screen awake during the long download.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        UILoadingDialog.instance.Show("正在加载");
        var sceneUrl = url;
        Debug.Log("=====sceneUrl======" + sceneUrl);
        // Version 0 forms part of the cache key, so a bundle already cached for this URL is reused
        // instead of downloaded.
        www = WWW.LoadFromCacheOrDownload(sceneUrl, 0);

        while (!www.isDone)
        {
            // The download fills the bar from 0 to 0.7; scene loading fills the rest.
            UILoadingDialog.instance.SetProgress(www.progress * 0.7f);
            yield return new WaitForSeconds(0.1f);
        }
        if (www.error != null)
        {
            //载入场景失败
            UIMaskDialog.instance.Hide();
            UILoadingDialog.instance.Hide();
            Debug.LogError("error:导入场景错误:" + www.error);

            if (UIScanCode.instance)
                UIScanCode.instance.Reset();

            yield break;
        }
        sceneBundle = www.assetBundle;
        if(!sceneBundle)
        {
            Debug.LogError("error: no find assetBundle-最可能是该资源与APP版本或平台不匹配");
            if (UIScanCode.instance)
                UIScanCode.instance.Reset();

            UIMessageShowDialog.instance.Show("资源不符合当前版本");
            UIMaskDialog.instance.Hide();
            UILoadingDialog.instance.Hide();
            // The UI is cleaned up first because the exception ends this coroutine.
            throw new System.Exception("版本不符合");
        }
        string[] scenePaths = sceneBundle.GetAllScenePaths();
        // The bundle must hold exactly one scene. It is loaded by file name, so
        // Assets/Scenes/House.unity loads as House.
        if (scenePaths == null || scenePaths.Length != 1)
        {
            if (UIScanCode.instance)
                UIScanCode.instance.Reset();
            UIMessageShowDialog.instance.Show("Oops，场景出错！");
            yield return new WaitForSeconds(1f);
            UIMaskDialog.instance.Hide();
            UILoadingDialog.instance.Hide();
            Debug.LogError("没有场景，或场景过多");
            sceneBundle.Unload(false);
            yield break;
        }

        Debug.LogError("下载完成 开始载入场景");

        UILoadingDialog.instance.HideUIOnDownLoaded();

        async = SceneManager.LoadSceneAsync(Path.GetFileNameWithoutExtension(scenePaths[0]));
        // With activation held off, Unity stops progress at 0.9 until activation is allowed, so
        // the loop below ends when loading is done, with the bar at 0.97.
        async.allowSceneActivation = false;

        while (async.progress < 0.9f)
        {
            UILoadingDialog.instance.SetProgress((0.7f) + async.progress*0.3f);
            yield return new WaitForEndOfFrame();
        }
        async.allowSceneActivation = true;
        // Steps the bar from 0.97 by 0.01 per frame for ten frames while the scene activates.
        for (int i = 0; i < 10; i++)
        {
            UILoadingDialog.instance.SetProgress((97 + i)*0.01f);
            yield return new WaitForEndOfFrame();
        }
        if (UIScanCode.instance)
            UIScanCode.instance.StopCode();
        SysScreenOrientation.instance.SetScreenOrientation(ScreenOrientation.LandscapeLeft);
        yield return new WaitForEndOfFrame();
        yield return async;

        Debug.LogError("载入场景完成！！！！！！！！！！！！！！！！");
        var firstMes = UserConfig.selectHouseDetailsData.house_mes.GetHouseDesign();
        ViewManager.FirstCharacterPostion firstPos = new ViewManager.FirstCharacterPostion();
        // Without a stored design, the default FirstCharacterPostion is passed unchanged.
        if (!ReferenceEquals(firstMes, null))
        {
            firstPos.pos = GalbevelMath.ConvertArrayToVector3(firstMes.firstpersondata.position);
            firstPos.rot = GalbevelMath.ConvertArrayToQuaternion(firstMes.firstpersondata.rotation);
        }
        ViewManager.instance.Goto3D(true, firstPos);
        // Unload(false) frees the bundle but keeps the loaded scene's objects; CancelLoad passes
        // true, which also destroys assets loaded from it.
        sceneBundle.Unload(false);
    }

    public void CancelLoad()
    {
        if (UIScanCode.instance)
            UIScanCode.instance.Reset();
        UIMaskDialog.instance.Hide();
        UILoadingDialog.instance.Hide();
        Debug.LogError("已经取消下载");
        StopAllCoroutines();
        if (sceneBundle != null) sceneBundle.Unload(true);
        // Returns to the scene named start and leaves the house view behind.
        SceneManager.LoadScene("start");
    }
}
