/*
 * Hides its GameObject when the InitAR event fires. It registers the handler in Start and
 * unregisters that event in OnDestroy.
 */
using UnityEngine;
using PelteVio;

public class DestroyOnARInit : MonoBehaviour {

	// Use this for initialization
	void Start () {
		Debug.Log ("######  DestroyOnARInit register !!!! ");
		PelteVio.PelteVio.RegisterEvent (ConstEventName.InitAR, Deactivate); 
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// Deactivates instead of destroying, so the object stays in the scene.
	/// </summary>
	void Deactivate(object obj=null){
		Debug.Log ("#### receive info ,destroy gameobject: " + gameObject.name);
		gameObject.SetActive (false);
	}

	public void OnDestroy(){
		Debug.Log ("#### DestroyOnARInit OnDestroy: " + gameObject.name);
		PelteVio.PelteVio.UnregisterEvent (ConstEventName.InitAR);
	}
}
