/*
 * Runs the download-then-load flow for the selected house. Load may first ask before downloading
 * over mobile data. ShowLoading then shows a dialog, starts ShowLoadProgress, and wires LoadScene
 * to LoadOK and UnLoad to the dialog's close event. ShowLoadProgress raises LoadOK when
 * downloading ends, and LoadScene opens the 3D world or the effect scene. UnLoad undoes this
 * wiring and stops the download.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SysLoad : MonoBehaviour
{
    //------------------------------------------------------------------------
    public delegate void LoadOKEventHanler();

    /// <summary>
    /// Raised by ShowLoadProgress once downloading ends; ShowLoading keeps LoadScene subscribed at
    /// most once.
    /// </summary>
    public event LoadOKEventHanler LoadOK;

    //------------------------------------------------------------------------
    private static SysLoad s_instance;

    /// <summary>
    /// The running ShowLoadProgress coroutine, kept so that a new load or an unload can stop it.
    /// </summary>
    private Coroutine m_loadProgressRoutine;

    public static SysLoad instance
    {
        get
        {
            // Unity's object truthiness treats a destroyed component as missing, so a fresh one is
            // added to the Sys object.
            if (s_instance)
                return s_instance;
            else
            {
                return s_instance = FrameWork.Sys.Sys.instance.gameObject.AddComponent<SysLoad>();
            }
        }
    }

    //------------------------------------------------------------------------
    public void Load()
    {
        // The dialog asks first only when the Wi-Fi-only option is on and the device is on carrier
        // data; otherwise loading starts at once.
        if (ElraNix.DataNotConfuser.UserConfig.downFileOnlyWifi && SysInternet.InternetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
        {
            UINetLinkDialog.instance.Show();
            UINetLinkDialog.instance.BtnCancel.onClick.AddListener(UINetLinkDialog.instance.Destroy);
            UINetLinkDialog.instance.BtnOk.onClick.AddListener(OnClick_NetLinkOK);
        }
        else
        {
            ShowLoading();
        }
    }

    private void OnClick_NetLinkOK()
    {
        UINetLinkDialog.instance.Destroy();
        // Agreeing to mobile data turns the option off and saves that, so later loads skip the
        // dialog.
        ElraNix.DataNotConfuser.UserConfig.downFileOnlyWifi = false;
        SSystemSet.SaveDownFileOnlyWifiState();
        //
        ShowLoading();
    }

    private void ShowLoading()
    {
        UnityEngine.Screen.sleepTimeout = UnityEngine.SleepTimeout.NeverSleep;
        UILoadingDialog.instance.Show("正在下载");
        if (m_loadProgressRoutine != null)
            StopCoroutine(m_loadProgressRoutine);
        m_loadProgressRoutine = StartCoroutine(ShowLoadProgress());
        try
        {
            // Removing before adding leaves exactly one LoadScene subscription when ShowLoading
            // runs again; removing a handler that is absent does nothing.
            LoadOK -= LoadScene;
        }
        catch (Exception e)
        {
            Debug.LogError("error: 注销LoadScene失败-" + e);
        }
        LoadOK += LoadScene;
        UILoadingDialog.instance.Close.OnClose -= UnLoad;
        UILoadingDialog.instance.Close.OnClose += UnLoad;
    }

    public void UnLoad()
    {
        UILoadingDialog.instance.Hide();
        // Stops the transfer as well as the progress display, so closing the dialog cancels the
        // whole load.
        DownFile.Stop();
        if (m_loadProgressRoutine != null)
        {
            StopCoroutine(m_loadProgressRoutine);
            m_loadProgressRoutine = null;
        }
        try
        {
            LoadOK -= LoadScene;
        }
        catch (Exception e)
        {
            Debug.LogError("error: 注销LoadScene失败-" + e);
        }
        try
        {
            UILoadingDialog.instance.Close.OnClose -= UnLoad;
        }
        catch (Exception e)
        {
            Debug.LogError("error: 注销UnLoad失败-" + e);
        }
    }

    public void UnloadWithNoFileExist()
    {
        StartCoroutine(UnloadWithNoFileExistThread());
    }

    IEnumerator UnloadWithNoFileExistThread()
    {
        //文件丢失，立即停止显示进度，不再载入场景
        if (m_loadProgressRoutine != null)
            StopCoroutine(m_loadProgressRoutine);
        UILoadingDialog.instance.Show("Oops,文件丢失！");
        // The message stays up for one second before the dialog hides, then two more seconds pass
        // before the start scene opens.
        yield return new WaitForSeconds(1);
        UnLoad();
        yield return new WaitForSeconds(2);
        Debug.Log("### UnloadWithNoFileExistThread!");
        SysSceneManager.GoToStartScene();
    }

    private void LoadScene()
    {
        Debug.LogError("下载完成 开始载入场景");
        UILoadingDialog.instance.HideUIOnDownLoaded();//在等待过程里
        //载入后清除加载视角，下次加载等待新的选择
        ElraNix.DataNotConfuser.UserConfig.loadViewMode = ElraNix.DataNotConfuser.ViewMode.No;
        // Only a 3D current view opens the 3D world; every other view mode goes to the effect
        // scene.
        if (ElraNix.DataNotConfuser.UserConfig.curViewMode == ElraNix.DataNotConfuser.ViewMode.D3)
            SysSceneManager.instance.Load3DWorld();
        else
            SysSceneManager.GotoScene_Effect();
    }

    /// <summary>
    /// 按加载视角取下载进度：3D为场景和模型，效果图、全景图为各自的图片
    /// </summary>
    private bool GetDownloadProgress(out int progress, out int needDownLength)
    {
        // The returned flag is whatever DBManager reports, and ShowLoadProgress treats false as
        // nothing to load. Any mode other than Effect or Panorama is measured as the house scene.
        var house = ElraNix.DataNotConfuser.UserConfig.selectHouseDetailsData;
        progress = needDownLength = 0;
        if (ElraNix.DataNotConfuser.UserConfig.loadViewMode == ElraNix.DataNotConfuser.ViewMode.Effect)
            return ElraNix.Data.DBManager.instance.GetDownloadProgress_Effect(house, ref progress, ref needDownLength);
        if (ElraNix.DataNotConfuser.UserConfig.loadViewMode == ElraNix.DataNotConfuser.ViewMode.Panorama)
            return ElraNix.Data.DBManager.instance.GetDownloadProgress_Panorama(house, ref progress, ref needDownLength);
        return ElraNix.Data.DBManager.instance.GetDownloadProgress_HouseScene(house, out progress, out needDownLength);
    }

    private void SetProgress(float progress)
    {
        UILoadingDialog.instance.SetProgress(progress);
    }

    IEnumerator ShowLoadProgress()
    {
        Debug.Log("Show Load Progress: " + Time.frameCount);
        float timeProgress = Time.time; //记录显示进度条的时间
        while (true)
        {
            // Waits up to 30 seconds for a nonzero view mode and a selected house before measuring
            // anything.
            if ((int)ElraNix.DataNotConfuser.UserConfig.loadViewMode != 0 &&
                ElraNix.DataNotConfuser.UserConfig.selectHouseDetailsData != null)
            {
                int progress = 0;
                int needDownLength = 0;
                bool isHaveScene = false;
                Debug.Log("### Show Load Progress 222222222: " + Time.frameCount);
                isHaveScene = GetDownloadProgress(out progress, out needDownLength);
                Debug.Log("### SysLoad.ShowLoadProgress progress: " + progress +
                    ",needDownLength: " + needDownLength);
                Debug.Log("### UserConfig: bundle " + ElraNix.DataNotConfuser.UserConfig.selectHouseDetailsData.house_mes.asset_android);
                if (isHaveScene == false)
                {
                    Debug.LogError("### error:没有3D场景");
                    ElraNix.DataNotConfuser.UserConfig.loadViewMode = ElraNix.DataNotConfuser.ViewMode.No;
                    UnLoad();
                    break;
                }
                // Each pass shows the last measured fraction, measures again and waits one physics
                // step; progress 30 of needDownLength 120 shows 0.25. The loop continues while
                // bytes remain, while needDownLength is 0, or while DownFile reports a download.
                do
                {
                    if (needDownLength == 0)
                    {
                        SetProgress(0);
                    }
                    else
                    {
                        SetProgress((float)progress / (float)needDownLength);
                    }
                    GetDownloadProgress(out progress, out needDownLength);
                    yield return new WaitForFixedUpdate();
                } while (progress < needDownLength || needDownLength == 0 || DownFile.IsDownloading);
                UILoadingDialog.instance.Show("下载完成,准备加载...");
                // With no subscriber, nothing loads and the coroutine just ends.
                if (LoadOK != null)
                {
                    Debug.Log("Show Load IK 333333: " + Time.frameCount);
                    LoadOK();
                }
                break;
            }
            //超时
            if (Time.time - timeProgress > 30)
            {
                // No view mode and house appeared within 30 seconds of the start, so the app
                // returns to the start scene.
                Debug.LogError("### error: 进度显示超时");
                SysSceneManager.GoToStartScene();
                break;
            }
            yield return new WaitForEndOfFrame();
        }
    }
}
