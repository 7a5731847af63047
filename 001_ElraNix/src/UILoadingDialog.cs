/*
 * Singleton loading dialog that shows a title and a whole percentage. Each Show fits its
 * CanvasScaler to the current orientation. It also exposes its close component and a cancel button
 * that forwards to LoadVR.
 */
using UnityEngine;
using UnityEngine.UI;
using FrameWork.UI;
using UnityEngine.EventSystems;
using FrameWork.UI.Component;

public class UILoadingDialog : VCanvasDialog
{
    private static UILoadingDialog s_instance;

    [SerializeField]
    private UCCloseSelf m_pCloseCom;

    [SerializeField]
    private Text m_pProgress;

    [Header("取消下载按钮")]
    public GameObject cancelDownload_btn;

    private string m_strTitle;

    public static UILoadingDialog instance
    {
        get
        {
            return s_instance ? s_instance : s_instance = Create<UILoadingDialog>("Prefabs/Loading_Canvas");
        }
    }

    public override void Show()
    {
        base.Show();

        // Without a CanvasScaler, the percentage text is not reset to 0 either.
        CanvasScaler temp_Scaler = gameObject.GetComponent<CanvasScaler>();

        if (!temp_Scaler)
        {
            return;
        }

        var minSize = Mathf.Min(temp_Scaler.referenceResolution.x, temp_Scaler.referenceResolution.y);
        var maxSize = Mathf.Max(temp_Scaler.referenceResolution.x, temp_Scaler.referenceResolution.y);

        // Puts the longer reference side along the screen's long axis. For example, 1920x1080
        // becomes 1080x1920 matched on width in portrait and stays 1920x1080 matched on height in
        // landscape. Any other orientation keeps the current settings.
        if (Screen.orientation == ScreenOrientation.Portrait || Screen.orientation == ScreenOrientation.PortraitUpsideDown)
        {
            temp_Scaler.matchWidthOrHeight = 0f;
            temp_Scaler.referenceResolution = new Vector2(minSize, maxSize);
        }
        else if (Screen.orientation == ScreenOrientation.LandscapeLeft || Screen.orientation == ScreenOrientation.LandscapeLeft || Screen.orientation == ScreenOrientation.LandscapeRight)
        {
            temp_Scaler.matchWidthOrHeight = 1f;
            temp_Scaler.referenceResolution = new Vector2(maxSize, minSize);
        }

        SetProgress(0f);
    }

    public override void Destroy()
    {
        UnityEngine.Object.Destroy(gameObject);
        s_instance = null;
    }

    public UCCloseSelf Close
    {
        get
        {
            return m_pCloseCom;
        }
    }

    public void SetProgress(float progress)
    {
        // Clamps to the range 0..1 and then truncates, so 0.456 shows as 45% and 1.7 as 100%.
        if (progress < 0)
        {
            progress = 0f;
        }
        else if (progress > 1)
        {
            progress = 1f;
        }

        int pro = (int)(progress * 100);
        m_pProgress.text = m_strTitle + " " + pro + "%";
    }

    public void Show(string str)
    {
        // The title is stored before Show because Show calls SetProgress(0), which reads it.
        m_strTitle = str;
        Show();
    }

	//由场景传入的回调函数，如果成功加载，隐藏取消按钮
	public void HideUIOnDownLoaded()
	{
		// Nothing in this class turns the button back on, so it stays hidden for later uses of the
		// same instance.
		cancelDownload_btn.SetActive(false);
	}

	//是否取消下载Samples
	public void CancelDownload()
    {
        LoadVR.instance.CancelLoad();
    }
}
