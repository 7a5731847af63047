using UnityEngine;
using UnityEngine.UI;


//拨打电话的控制
public class CallPhoneFunction : MonoBehaviour
{
	public static CallPhoneFunction instance;

	public Button callSureBtn;
	public Button CallCancelBtn;
	public Text calltext;
	static string s_devide = "-";

    void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// Shows a landline with a dash after the first three digits unless it already has one. For
	/// example, "0101234567" becomes "010-1234567". A null number hides the call button; any other
	/// number shows it again.
	/// </summary>
	public string getPhone(string _phone, Button btn)
	{
        if (_phone == null)
        {
            btn.gameObject.SetActive(false);
            return null;
        }
        else
        {
            // Each call replaces the button's click listener, so a reused button (and the confirm
            // path, which calls this method again) keeps only the one for the current number.
            btn.gameObject.SetActive(true);
            btn.onClick.RemoveAllListeners();
            btn.onClick.AddListener(delegate ()
            {

                MakeSurePhoneCall(_phone, btn);

            });
            if (_phone.Length > 3)
            {
                if (_phone.Contains("-"))
                {
                    return (_phone);
                }
                else
                {
                    return (_phone.Insert(3, s_devide));
                }




            }
            else
            {
                return (_phone);
            }
        }
			


	}

	/// <summary>
	/// Fills the confirmation text by reformatting the number, then shows the confirm dialog. The
	/// dial happens only from the confirm button.
	/// </summary>
	void MakeSurePhoneCall(string _phone, Button btn)
	{

		calltext.text = getPhone(_phone, btn);
		MainUI.instance.MakeSureCallUI.SetActive(true);
		callSureBtn.onClick.RemoveAllListeners();
		callSureBtn.onClick.AddListener(CallPhone);
		CallCancelBtn.onClick.RemoveAllListeners();
		CallCancelBtn.onClick.AddListener(delegate ()
		{
			MainUI.instance.MakeSureCallUI.SetActive(false);
		});
	}
	void CallPhone()
	{
		Application.OpenURL("tel://" + calltext.text);
		MainUI.instance.MakeSureCallUI.SetActive(false);
	
		// The handler is removed after dialling so the next confirmation does not dial twice.
		callSureBtn.onClick.RemoveListener(CallPhone);
	}

	/// <summary>
	/// Numbers shorter than 3 characters hide the button; longer ones show it again. isListen is not
	/// read.
	/// </summary>
	public string getMobilePhone(string _mobilephone, Button btn , bool isListen =true)
	{
                if (_mobilephone == null || _mobilephone.Length <3)
                {
                    btn.gameObject.SetActive(false);
                    return null;
                }
                else
                {
                    btn.gameObject.SetActive(true);
                    btn.onClick.RemoveAllListeners();
                    btn.onClick.AddListener(delegate ()
                    {

                        MakeSureMoblieCall(_mobilephone, btn);

                    });

                    // Dashes go after characters 3 and 7 of the raw number. For example,
                    // "13812345678" becomes "138-1234-5678"; a number of 7 characters or fewer gets
                    // only the first dash, so "13812" becomes "138-12".
                    string _shown = _mobilephone.Insert(3, s_devide);
                    return (_shown.Length > 8 ? _shown.Insert(8, s_devide) : _shown);
                }



	}
	void MakeSureMoblieCall(string _mobilephone, Button btn)
	{		
                // This reformats the number shown in the dialog, and it also replaces the listener
                // on btn.
                calltext.text = getMobilePhone(_mobilephone, btn);
                MainUI.instance.MakeSureCallUI.SetActive(true);
                callSureBtn.onClick.RemoveAllListeners();
                callSureBtn.onClick.AddListener(CallMobilePhone);

                CallCancelBtn.onClick.RemoveAllListeners();
                CallCancelBtn.onClick.AddListener(delegate ()
                {
                    MainUI.instance.MakeSureCallUI.SetActive(false);
                });
	}
	void CallMobilePhone()
	{
		Application.OpenURL("tel://" + calltext.text);
		MainUI.instance.MakeSureCallUI.SetActive(false);
        callSureBtn.onClick.RemoveListener(CallMobilePhone);
    }


}
