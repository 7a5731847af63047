/*
 * Drives the start screen. It holds the welcome page, a selection page whose buttons open the
 * favorites and scan panels, a set of background pages paged by swipes, and a feedback form. The
 * form checks the email with a regex, posts it with the suggestion to the feedback URL, and fades
 * in a result notice. EasyTouch swipe and touch handlers are attached while the object is enabled.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;
using System.Text.RegularExpressions;

public class Ui_Start : MonoBehaviour
{
    // Use this for initialization
    void OnEnable()
    {
        // Set in OnEnable, so it is null until the first enable.
        instance = this;
        // Removed in both OnDisable and OnDestroy. Removing a handler that is not attached has no
        // effect, so the double removal is harmless.
        EasyTouch.On_SwipeEnd += On_SwipeEnd;
        EasyTouch.On_TouchStart += On_TouchStart;
    }
    public static Ui_Start instance;
    /// <summary>
    /// index is the page being moved to, and selectIndex is the page currently shown.
    /// </summary>
    private int selectIndex;
    private int index;
    private int goBg_Length;
    public GameObject[] goBg;
    public GameObject welcomeUi_Go;
    public GameObject selectUi_Go;
    public Button immediateEnter_Btn;
    public Button floder_btn;
    public Image floder_image;
    public Button ruler_btn;
    public Image ruler_image;
    public Button scan_btn;
    public Image scan_image;
    public Image sendSuccess_Image;
    public Text sendSuccess_Image_Text;
    /// <summary>
    /// Captured in Start so SendState can restore the notice colors after each fade.
    /// </summary>
    private Color originalImage;
    private Color originalText;
    public Button feedback_Btn_Pre;
    public Button feedback_Btn_Back;
    private DOTweenAnimation Btn_Pre_Ani;
    private DOTweenAnimation Btn_Back_Ani;
    public GameObject feedback_Box_goBg;
    public Button submit_btn;
    public Text emai_Address;
    public Text information;
    private bool emailIsTrue;
    public GameObject Favorites_Ui;
    public Button back_Favorites_btn;
    public GameObject modelDetails_Ui;
    public GameObject scan_Ui;
    public Button back_scan_Ui_btn;
    /// <summary>
    /// Read once in Start, so UpLoad posts to the address that was current at that time.
    /// </summary>
    private string url;

    void Start()
    {
        originalImage = sendSuccess_Image.color;
        originalText = sendSuccess_Image_Text.color;
        Btn_Pre_Ani = feedback_Btn_Pre.GetComponent<DOTweenAnimation>();
        Btn_Back_Ani = feedback_Btn_Back.GetComponent<DOTweenAnimation>();
        immediateEnter_Btn.onClick.AddListener(() =>
        {
            welcomeUi_Go.SetActive(false);
            selectUi_Go.SetActive(true);
        });

        floder_btn.onClick.AddListener(() =>
        {
            Favorites_Ui.SetActive(true);
        });
        scan_btn.onClick.AddListener(() =>
        {
            selectUi_Go.SetActive(false);
            scan_Ui.SetActive(true);
        });
        back_scan_Ui_btn.onClick.AddListener(() =>
        {
            scan_Ui.SetActive(false);
            selectUi_Go.SetActive(true);
        });
        feedback_Btn_Pre.onClick.AddListener(() =>
        {
            Btn_Pre_Ani.DOPlayBackwards();
            Btn_Back_Ani.DOPlayForward();
            feedback_Box_goBg.SetActive(true);
            // Invoke finds Feedback_Btnback by its name string, so renaming that method silently
            // stops the button animations from reversing after 0.5 seconds.
            Invoke("Feedback_Btnback", 0.5f);
        });
        submit_btn.onClick.AddListener(SubmitFuction);
        url = StaticFunctionList.getFeedbackURL();
        goBg_Length = goBg.Length;
        // Shows page 0 at start. goBg must have at least one entry.
        ShowSelectIndex();
    }
    private void SubmitFuction()
    {
        Debug.Log("2324");
        Regex reg = new Regex(@"^([a-zA-Z0-9_\-\.]+)@((\[[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([\w-]+\.)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\]?)$");
        bool ismatch = reg.IsMatch(emai_Address.text);
        if (ismatch)
        {
            Debug.Log("邮箱正确");
            StartCoroutine(UpLoad(emai_Address.text, information.text, "deviceidtest"));
        }
        else
        {
            // An invalid address is only logged, and the form stays open with its text.
            Debug.Log("邮箱错误");
            return;
        }
    }

    IEnumerator UpLoad(string email, string suggestion, string _device_id = "deviceidtest")
    {
        WWWForm form = new WWWForm();
        form.AddField("Email_Address", email, System.Text.Encoding.UTF8);        //邮箱        <--Email_Address
        form.AddField("Suggestion", suggestion, System.Text.Encoding.UTF8);      //反馈
        WWW www = new WWW(url, form);
        // Waits until the WWW request finishes, whether it succeeds or fails.
        yield return www;
        // A non-null error shows the failure notice. Only success clears the email and suggestion
        // text.
        if (www.error != null)
        {
            Debug.Log("提交错误");
            SendState("发送错误");
            email = null;
            suggestion = null;
        }
        else
        {
            Debug.Log("提交正确");
            SendState("发送正确");
            emai_Address.text = null;
            information.text = null;
        }
    }
    private void SendState(string state)
    {
        feedback_Box_goBg.SetActive(false);
        sendSuccess_Image.gameObject.SetActive(true);
        sendSuccess_Image_Text.text = state;
        // Both fades go to full opacity over 2 seconds. When the text fade ends, the colors are
        // restored and the notice is hidden.
        sendSuccess_Image.DOFade(1, 2).OnComplete(() =>
        {
            sendSuccess_Image.color = originalImage;
        });
        sendSuccess_Image_Text.DOFade(1, 2).OnComplete(() =>
        {
            sendSuccess_Image_Text.color = originalText;
            sendSuccess_Image.gameObject.SetActive(false);
        });
    }
    void Feedback_Btnback()
    {
        Btn_Back_Ani.DOPlayBackwards();
        Btn_Pre_Ani.DOPlayForward();
    }
    private void OnDisable()
    {
        EasyTouch.On_SwipeEnd -= On_SwipeEnd;
        EasyTouch.On_TouchStart -= On_TouchStart;
    }
    void OnDestroy()
    {
        EasyTouch.On_SwipeEnd -= On_SwipeEnd;
        EasyTouch.On_TouchStart -= On_TouchStart;
    }
    private void On_TouchStart(Gesture gesture)
    {
        // Closes the form only when the touch picks the background object itself. A touch on one
        // of its child elements picks that child instead.
        if (gesture.pickedUIElement == feedback_Box_goBg)
        {
            feedback_Box_goBg.SetActive(false);
        }
    }
    void On_SwipeEnd(Gesture gesture)
    {
        // Compares the swipe direction's enum name as a string.
        if (gesture.swipe.ToString() == "Right")
        {
            SwipeRight();
        }
        if (gesture.swipe.ToString() == "Left")
        {
            SwipeLeft();
        }
    }
    void ShowSelectIndex()
    {
        // Activates the chosen page first, then turns off every other page.
        selectIndex = index;
        goBg[selectIndex].SetActive(true);
        for (int i = 0; i < goBg_Length; i++)
        {
            if (selectIndex != i)
            {
                goBg[i].SetActive(false);
            }
        }
    }
    void SwipeLeft()
    {
        index++;
        // Paging stops at page 2. From 2, a left swipe sets index back to 2 and returns without
        // redrawing. The modulo wraps only when there are fewer than 3 pages; with 2 pages, 1 goes
        // to 2, which becomes 0.
        if (index < 3)
        {
            index = index % goBg_Length;
        }
        else
        {
            index = 2;
            return;
        }
        ShowSelectIndex();
    }
    void SwipeRight()
    {
        index--;
        // Clamps at page 0. A right swipe on the first page redraws page 0.
        if (index == -1)
        {
            index = 0;
        }
        ShowSelectIndex();
    }
}
