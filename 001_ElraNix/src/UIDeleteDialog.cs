/*
 * Singleton dialog loaded from UI/Delete_Canvas that shows a given text. Destroy clears the
 * instance, so the next access loads it again.
 */
using UnityEngine;
using UnityEngine.UI;
using FrameWork.UI;

public class UIDeleteDialog : VCanvasDialog
{
    private static UIDeleteDialog s_instance;

    [SerializeField]
    private Text m_pShowText;

    public static UIDeleteDialog instance
    {
        get
        {
            // Unity treats a destroyed object as false here, so a destroyed instance is created
            // again.
            return s_instance ? s_instance : s_instance = Create<UIDeleteDialog>("UI/Delete_Canvas");
        }
    }

    public override void Destroy()
    {
        Object.Destroy(gameObject);
        s_instance = null;
    }

    public void Show(string str)
    {
        Show();
        m_pShowText.text = str;
    }
}
