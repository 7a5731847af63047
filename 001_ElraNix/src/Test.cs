using UnityEngine;

public class Test : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Logs which GameObject received the click.
	/// </summary>
	public void Clicked(){Debug.Log ("### Click GameObject:" + gameObject.name);}
}
