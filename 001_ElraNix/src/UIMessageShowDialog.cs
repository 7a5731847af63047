/*
 * Toast dialog that shows a message, widens its background to fit the text after a frame and hides
 * itself two seconds later.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using FrameWork.UI;

public class UIMessageShowDialog : VCanvasDialog
{
    private static UIMessageShowDialog s_instance;

    [SerializeField]
    private Text m_pShowMsg;

    [SerializeField]
    private RectTransform m_pRect;

    public static UIMessageShowDialog instance
    {
        get
        {
            return s_instance ? s_instance : s_instance = Create<UIMessageShowDialog>("UI/MessageShowDialog");
        }
    }

    public override void Destroy()
    {
        Object.Destroy(gameObject);
        s_instance = null;
    }

    IEnumerator IEFitTextSize()
    {
        //等待渲染完成
        yield return new WaitForEndOfFrame();

        // Width is the text's width plus 60, and height is fixed at 119; the frame wait lets the
        // text's layout update first.
        m_pRect.sizeDelta = new Vector2(m_pShowMsg.GetComponent<RectTransform>().sizeDelta.x + 60, 119);
    }

    public void Show(string msg)
    {
        Show();
        m_pShowMsg.text = msg;
        StartCoroutine(IEFitTextSize());
        // Timers from earlier calls keep running, so overlapping messages hide two seconds after
        // the first of them.
        StartCoroutine(IEHide());
    }

    IEnumerator IEHide()
    {
        yield return new WaitForSeconds(2f);
        Hide();
    }
}
