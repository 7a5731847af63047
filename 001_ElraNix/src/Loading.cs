/*
 * Drives the startup flow and the network-error panel. On Start it shows the welcome UI when the
 * saved welcome version is missing or differs from the current version code, and otherwise runs
 * the version check. The result of that check shows or hides the error panel. The refresh button
 * reruns the check through refreshState, which allows only one retry to start until the check
 * finishes and sets the state back to NotStart.
 */
using System.Collections;
using System.Collections.Generic;
using Galbevel.Manager; 
using UnityEngine;
using UnityEngine.UI;
using PelteVio;
using DG.Tweening;

public class Loading : MonoBehaviour
{
    public static Loading instance;

    //网络错误界面
    public GameObject NetErrorUI;
    public Button ReFreshBtn;
    public Button MainUIbtn;

    private DOTweenAnimation mDOTweenAnimation;
    private RefreshState refreshState = RefreshState.NotStart;

    public GameObject m_ParentUI;

    public enum RefreshState
    {
        NotStart, Refreshing, ReRefreshing
    }
    bool isLoadVersionData = false;
    public readonly string m_WelcomeUIStr = "Welcome_UI";

    void Awake()
    {
        // Set in Awake so Loading.instance exists before any Start runs.
        instance = this;
        
    }

    void Start()
    {
        mDOTweenAnimation = ReFreshBtn.gameObject.GetComponent<DOTweenAnimation>();
        NetErrorUI.SetActive(false);

        // This class never writes ShowWelcomeUIVersion; the version check runs at startup only
        // when the stored value equals VersionCode.
        if (!PlayerPrefs.HasKey("ShowWelcomeUIVersion"))
        {
            ShowWelcomeUI();
        }
        else if (!PlayerPrefs.GetString("ShowWelcomeUIVersion").Equals(StaticFunctionList.VersionCode))
        {
             ShowWelcomeUI();
        }
        else
        {
            StartCoroutine(LoadVersionNet());
        }
        BtnAddListenr();
    }

    // 显示使用介绍界面
    private void ShowWelcomeUI()
    {
        GameObject m_welcomeUI = GalbevelUIManager.Instance.LoadUI(m_WelcomeUIStr,UIManager.Instance.m_pVerticalCanvas.transform);
        if (m_welcomeUI != null)
        {
            m_welcomeUI.SetActive(true);
        }
    }

    //网络错误界面刷新按钮 添加监听
    public void BtnAddListenr()
    {
        ReFreshBtn.onClick.AddListener(() => OnFreshNetBtnFun());
        MainUIbtn.onClick.AddListener(() => {
            NetErrorUI.SetActive(false);
            MainUI.instance.enableUI();
        });
    }

    public void LoadVersion()
    {
        StartCoroutine(LoadVersionNet());
    }

    IEnumerator LoadVersionNet()
    {
        // Waits for the update check to finish before reading its connection flag.
        yield return StartCoroutine(APIConnection.instance.CheckUpdateVersion());
        if(APIConnection.instance.m_bIsNotConnectInternet) //连接网络失败，弹出第一个网络重连界面
        {
            Debug.LogError("Load Version Net");
            NetErrorUI.SetActive(true); 
            GalbevelUIManager.Instance.DestoryUI("update_dialog_UI");

            // Only a retry started by the refresh button is reset here, so the button can be
            // pressed again after a failed retry.
            if (refreshState == RefreshState.Refreshing)
            {
                refreshState = RefreshState.NotStart;
            }
        }
        else //连接网络成功，重连不弹窗
        {
            NetErrorUI.SetActive(false);
            refreshState = RefreshState.NotStart;
        }
    }

    public void OnFreshNetBtnFun()
    {
        // Presses are ignored while a retry is still running, so checks don't overlap.
        if (refreshState == RefreshState.NotStart)
        {
            refreshState = RefreshState.Refreshing;
            StartCoroutine(LoadVersionNet());
            FurnitureSuitController.instance.NetErrorRefresh();
        }
    }


    public void OnRefreshEnter()
    {
        mDOTweenAnimation.DOPlayForward();
    }

    public void OnRefreshExit()
    {
        mDOTweenAnimation.DOPlayBackwards();
    }

}
