/*
 * Shows how much space the Unity Caching cache takes up and offers a button that clears it. After
 * clearing, the clean button and its text are swapped for a go-back button. Awake wires the
 * buttons and shows the current size, and gofoward refreshes that figure when the panel is shown
 * again.
 */
using UnityEngine;
using UnityEngine.UI;

public class RemoveCache : MonoBehaviour {

	public Button cleanBtn;
	public GameObject txtobj1;
	public Text text1;

	public GameObject goback_btn_after_clean;

	public Button gobackbtn;
	
	public Button gobackbtn2;

	// Use this for initialization
	void Awake () {

		cleanBtn.gameObject.SetActive (true);
		txtobj1.SetActive (true);
		goback_btn_after_clean.SetActive (false);

		gobackbtn.onClick.AddListener(goback);
		gobackbtn2.onClick.AddListener(goback);

		cleanBtn.onClick.AddListener (cleanCache);

		setCleanState ();
	}

	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void cleanCache(){
		// The size text is not updated here; setCleanState only recomputes it on the next
		// gofoward.
		Caching.ClearCache ();
		completeCleanCache ();
	}

	void  setCleanState(){
		float spaceBytes = Caching.spaceOccupied;
		// Uses decimal megabytes: 2,500,000 bytes is shown as "2.50".
		float megabytes = spaceBytes / 1000000;
		text1.text = "瞄再买工具版本已经缓存了<color=#FF886D>" + megabytes.ToString ("F2") + "</color>M";
		cleanBtn.gameObject.SetActive (true);
		txtobj1.SetActive (true);
		goback_btn_after_clean.SetActive (false);
	}

	public void gofoward(){
		setCleanState ();
		Debug.Log ("goforward!");
	}
	
	public void goback(){
		UIManager.Instance.getInterfaceBack (this.gameObject);

		Debug.Log ("goback!!!");
	}

	void completeCleanCache(){
		cleanBtn.gameObject.SetActive (false);
		txtobj1.SetActive(false);
		goback_btn_after_clean.SetActive (true);
	}
}
