/*
 * Feedback form. Submit validates that a message is given and that the contact matches an email or
 * mobile pattern. Each failure shows a note for one second. If both checks pass, it sends a GET
 * request with the message, contact type, contact, device id and token. A Free/Submitting state
 * blocks overlapping sends. The last sent message is remembered so the same text is not sent
 * twice. A fading banner reports success or failure.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using BestHTTP;
using System.Text.RegularExpressions;
using PelteVio;
using System;
using System.Web;
using DG.Tweening;
public class FeedbackSubmit : MonoBehaviour {
    public enum SubmitState
    {
        Free,
        Submitting
    }
    /// <summary>
    /// Set to Submitting just before the request starts and back to Free when it ends, whether it
    /// succeeded or failed.
    /// </summary>
    private SubmitState currentSubmitState = SubmitState.Free;

    public static FeedbackSubmit instance;

    private string email_Address;
    private string information;

    public Text contactWay_Text;
    public Text info_Text;
    public InputField contactWay_Field;
    public InputField info_Text_Field;

    public Button submitBtn;
    public Button backBtn;

    private bool isError;
    public Text noteNewsText;
    private GameObject noteNews;

    /// <summary>
    /// Holds "email" or "mobile" depending on which pattern matched the contact. It is sent as the
    /// type parameter.
    /// </summary>
    private string submitType ="";

    private Regex mobileRegex;
    private Regex emailRegex;

    public Image sendSuccess_Image;
    public Text sendSuccess_Image_Text;

    private void Awake()
    {
        instance = this;
    }

    private void OnDisable()
    {
        // Clears both inputs whenever the form is disabled.
        contactWay_Field.text = "";
        info_Text_Field.text = "";
    }

    // Use this for initialization
    void Start ()
    {
        noteNews = noteNewsText.transform.parent.gameObject;
        submitBtn.onClick.AddListener(submitFeedback);
        backBtn.onClick.AddListener(()=> {
            UIManager.Instance.getInterfaceBack(MainUI.instance.Feedback_UI);
        });

        // Not anchored at the end. It needs one or more 1s, then one or more of 3, 5, 7, 8 or the
        // pipe character, then nine digits. Example: "13812345678" matches as 1, 3 and then
        // 812345678.
        mobileRegex =  new Regex(@"^[1]+[3|5|7|8]+\d{9}");
        // Expects a local part of letters, digits, underscores, hyphens or dots, then @. After
        // that comes either a bracketed three-number prefix or dot-ended labels, then 2 to 4
        // letters or 1 to 3 digits, and an optional closing bracket.
        emailRegex = new Regex(@"^([a-zA-Z0-9_\-\.]+)@((\[[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([\w-]+\.)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\]?)$");
    }
    IEnumerator JudgeInput()
    {
        // Compares the untrimmed text, so a message of only spaces passes this check.
        if (info_Text.text == "")
        {
            isError = true;
            noteNews.SetActive(true);
            noteNewsText.text = "您输入的内容为空";
            yield return new WaitForSeconds(1f);
            noteNews.SetActive(false);
        }
        else
        {
            isError = false;
        }

        // The email pattern is tried first, so a contact matching both patterns is sent as email.
        if (emailRegex.IsMatch(contactWay_Text.text))
        {
            submitType = "email";
        }
        else if (mobileRegex.IsMatch(contactWay_Text.text))
        {
            submitType = "mobile";
        }
        else
        {
            isError = true;
            noteNews.SetActive(true);
            if(contactWay_Text.text == "")
            {
                noteNewsText.text = "请输入您的联系方式";
            }
            else
            {
                noteNewsText.text = "联系方式格式不正确";
            }
            // If both checks fail, the two notes show one after the other, taking about two
            // seconds in total.
            yield return new WaitForSeconds(1f);
            noteNews.SetActive(false);
        }

        if (!isError)
        {
            print("send info!!feed back");
            // Marked as Submitting before the send starts, so clicks during the send are ignored.
            currentSubmitState = SubmitState.Submitting;
            StartCoroutine(submitFeedbackByPhpGetFunction());
        }
    }

    public void submitFeedback()
    {
        if(currentSubmitState == SubmitState.Submitting)
        {
            return;
        }

        // Blocks resending the exact message that was last sent. After a failed send, information
        // is reset to null, so the same text can be retried.
        if(information != null)
        {
            if(information.Equals(info_Text.text.Trim()))
                return;
        }
        StartCoroutine(JudgeInput());
    }

    public void submitFeedback(Text _email ,Text _info)
    {
        // Replaces the Text fields used by validation and submission for this call and every later
        // one.
        contactWay_Text = _email;
        info_Text = _info;
        submitFeedback();
    }

    IEnumerator submitFeedbackByPhpGetFunction()
    {
        email_Address = contactWay_Text.text.Trim();
        information = info_Text.text.Trim();
        // Only the message is URL-encoded. The contact is added to the query as typed, after
        // trimming.
        string info = HttpUtility.UrlEncode(information);

        print("==================111111111111111");

        string token = TokenCreator.createToken("YOUR_FIXED_KEY");
        string uploadUrl = StaticFunctionList.getFeedbackURL() + "?msg=" + info + "&type="+ submitType +"&contact=" + email_Address + "&userCode=" + StaticFunctionList.getDeviceUniqueId() + "&token=" + token;

        print("222222222222222" + StaticFunctionList.getFeedbackURL());
        WWW www = new WWW(uploadUrl);
        Debug.Log("upload url is : " + StaticFunctionList.getFeedbackURL());
        yield return www;
        print("==================3333333333333");
        if(www.error != null)
        {
            Debug.Log("www.error: " + www.error);
            SendState("发送失败");
            // Clearing these lets the user retry with the same message.
            information = null;
            email_Address = null;
        }
        else
        {
            Debug.Log("www.text: " + www.text);
            isError = false;
            contactWay_Field.text = "";
            info_Text_Field.text = "";

            SendState("发送成功");
        }
        currentSubmitState = SubmitState.Free;
    }

    public void disableUI()
    {
    }

    public void SendState(string state)
    {
        sendSuccess_Image.gameObject.SetActive(true);
        sendSuccess_Image_Text.text = state;
        // Both fades run for 2 seconds. When they finish, the image and text are reset to white
        // with zero alpha, so the next call fades in from transparent.
        sendSuccess_Image.DOFade(1.0f, 2f).OnComplete(()=> {
            sendSuccess_Image.color = new Color(1, 1, 1, 0);
        });
        sendSuccess_Image_Text.DOFade(1.0f, 2f).OnComplete(() => {
            sendSuccess_Image_Text.color = new Color(1, 1, 1, 0);
            // The banner is hidden when the text fade completes.
            sendSuccess_Image.gameObject.SetActive(false);
        });
    }
}
