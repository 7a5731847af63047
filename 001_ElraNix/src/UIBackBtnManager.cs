/*
 * Gives each screen a parameterless back method. Each method passes that screen's object from
 * MainUI.instance to UIManager.Instance.getInterfaceBack, which hides the screen and reveals the
 * one below it in the navigation list.
 */
using UnityEngine;

public class UIBackBtnManager : MonoBehaviour {
    public static UIBackBtnManager Instance;
	// Use this for initialization
    void Start()
    {
        // Instance is assigned in Start rather than Awake, so other scripts that read it earlier
        // get null.
        Instance = this;
    }
    //扫描界面回扫面码界面
    public void OnScanUI_back()
    {
        // The methods differ only in which MainUI screen object they pass.
        UIManager.Instance.getInterfaceBack(MainUI.instance.Scan_UI);
    }
    //反馈界面的回退
    public void OnFeedback_back()
    {
        UIManager.Instance.getInterfaceBack(MainUI.instance.Feedback_UI);
    }
    public void OnBrandSelect_back()
    {
        UIManager.Instance.getInterfaceBack(MainUI.instance.Brand_select_UI);
    }

    public void OnAreaclassify_back()
    {
        UIManager.Instance.getInterfaceBack(MainUI.instance.Area_classify_UI);
    }
    public void OnAreaResult_back()
    {
        UIManager.Instance.getInterfaceBack(MainUI.instance.Area_result_ProductUI);
    }
    public void OnSearch_back()
    {
        UIManager.Instance.getInterfaceBack(MainUI.instance.Search_UI);
    }

    public void OnForder_back()
    {
        UIManager.Instance.getInterfaceBack(MainUI.instance.Forder_UI);
    }

    public void OnGalbevelDetail_back()
    {
        UIManager.Instance.getInterfaceBack(MainUI.instance.Welvora_Detail_UI);
    }

    public void OnStoreDetail_back()
    {
        UIManager.Instance.getInterfaceBack(MainUI.instance.Store_Detail_UI);
    }

    public void OnProdutDetail_back()
    {
        UIManager.Instance.getInterfaceBack(MainUI.instance.Product_Detail_UI);
    }

    public void OnPictureDetail_back()
    {
        UIManager.Instance.getInterfaceBack(MainUI.instance.Picture_Detail_UI);
    }
}
