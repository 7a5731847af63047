/*
 * Overlay canvas singleton loaded from UI/Mask_Canvas, whose Destroy clears the instance so the
 * next access reloads it.
 */
using UnityEngine;
using FrameWork.UI;

public class UIMaskDialog : VCanvasDialog
{
    private static UIMaskDialog s_instance;

    public static UIMaskDialog instance
    {
        get
        {
            return s_instance ? s_instance : s_instance = Create<UIMaskDialog>("UI/Mask_Canvas");
        }
    }

    public override void Destroy()
    {
        Object.Destroy(gameObject);
        s_instance = null;
    }
}
