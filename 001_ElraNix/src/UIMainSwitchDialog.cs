/*
 * Menu dialog loaded from UI/MainSwitch_Canvas. Each button handler asks UIMainSwitch to open a
 * page, passing null, and then hides the menu. Logout goes through SysSceneManager.GotoReLogin
 * instead.
 */
using UnityEngine;
using FrameWork.UI;

public class UIMainSwitchDialog : VCanvasDialog
{
    private static UIMainSwitchDialog s_instance;

    public static UIMainSwitchDialog instance
    {
        get
        {
            return s_instance ? s_instance : (s_instance = Create<UIMainSwitchDialog>("UI/MainSwitch_Canvas"));
        }
    }

    public override void Destroy()
    {
        Object.Destroy(gameObject);
        s_instance = null;
    }

    public void Click_MyDoc()
    {
        // The page switch runs before the menu hides, while the dialog is still active.
        UIMainSwitch.instance.GotoMyDocument(null);
        Hide();
    }

    public void Click_MyColl()
    {
        UIMainSwitch.instance.GotoMyCollection(null);
        Hide();
    }

    public void Click_Set()
    {
        UIMainSwitch.instance.GotoSetPanel(null);
        Hide();
    }

    public void Click_History()
    {
        UIMainSwitch.instance.GotoHistoryRecord(null);
        Hide();
    }

    public void Click_LoginOut()
    {
        SysSceneManager.GotoReLogin();
        Hide();
    }
}
