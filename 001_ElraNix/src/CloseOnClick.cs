using UnityEngine;

public class CloseOnClick : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
		// This needs a Button on the same GameObject. Start runs once, so the listener is never
		// added twice.
		this.gameObject.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(()=>{
			this.gameObject.SetActive(false);});
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
