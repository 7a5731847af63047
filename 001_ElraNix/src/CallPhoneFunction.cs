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
	/// example, "0101234567" becomes "010-1234567". A null number hides the call button.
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
            // Each call adds another click listener, and the confirm path calls this method again.
            // Repeated use stacks handlers on the same button.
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
	/// Numbers shorter than 3 characters hide the button. isListen is not read.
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
                    btn.onClick.AddListener(delegate ()
                    {

                        MakeSureMoblieCall(_mobilephone, btn);

                    });

                    // Dashes go after characters 3 and 7 of the raw number. For example,
                    // "13812345678" becomes "138-1234-5678". Inputs of 3 to 6 characters make the
                    // second Insert throw.
                    return (_mobilephone.Insert(3, s_devide).Insert(8, s_devide));
                }



	}
	void MakeSureMoblieCall(string _mobilephone, Button btn)
	{		
                // This reformats the number shown in the dialog, and it also adds another listener
                // to btn.
                calltext.text = getMobilePhone(_mobilephone, btn);
                MainUI.instance.MakeSureCallUI.SetActive(true);
                callSureBtn.onClick.RemoveAllListeners();
                callSureBtn.onClick.AddListener(CallMobilePhone);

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
