/*
 * Exposes the last awakened KeyBoard through a static instance and routes clicks on mybutton to
 * NumKeyOnclick.
 */
using UnityEngine;
using UnityEngine.UI;

public class KeyBoard : MonoBehaviour {

    public static KeyBoard instance;

    public Button mybutton;

    public Text mylable;
    
	// Use this for initialization
	void Awake(){
        instance = this;
	}

       void Start () {
        mybutton.onClick.AddListener(NumKeyOnclick);
	}
	
	public void NumKeyOnclick()
    {
       
    }
}
