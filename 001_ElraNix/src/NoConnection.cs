using UnityEngine;
using UnityEngine.SceneManagement;

public class NoConnection : MonoBehaviour {
    public static event System.Action refresh; 

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void quit()
    {
        Application.Quit();
    }

    public void confirm()
    {
        // The event is null while nothing is subscribed, and invoking it then would throw.
        if(refresh != null)
        {
            refresh();
        }
    }
}
