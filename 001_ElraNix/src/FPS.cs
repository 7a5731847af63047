using UnityEngine;

/// <summary>
/// Empty component with no behaviour.
/// </summary>
public class FPS : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
    void Awake()
    {
    }
	// Update is called once per frame
	void Update () {

	}
}
