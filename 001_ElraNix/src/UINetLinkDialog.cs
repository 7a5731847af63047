/*
 * A network-link dialog kept as a lazily created single instance, built from the UI/NetLink_Canvas
 * resource. Destroying it clears the stored instance, so the next access creates a new one.
 */
using UnityEngine;
using UnityEngine.UI;
using FrameWork.UI;
using BestHTTP;
using Vuforia;
using ElraNix.Data;
using ElraNix.DataNotConfuser;
/// <summary>
/// 网络链接 弹窗
/// </summary>
public class UINetLinkDialog : VCanvasDialog
{
    static UINetLinkDialog s_instance;

    public Button BtnOk;

    public Button BtnCancel;

    public static UINetLinkDialog instance
    {
        get
        {
            if (s_instance)
                return s_instance;

            return s_instance = Create<UINetLinkDialog>("UI/NetLink_Canvas");
        }
    }

    public override void Destroy()
    {
        Destroy(gameObject);
        s_instance = null;
    }
}
