/*
 * Shows and hides an AR object together with its interface. Enabling turns on arfunction at once
 * and, after 0.2 seconds, turns on arinterface only if no disable came in meanwhile. Disabling
 * clears the flag and turns both off at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ARFunctionManagement : MonoBehaviour
{
    public GameObject arfunction;
    public GameObject arinterface;
    public ScreenOrientation mScreenOrientation;

    private bool arfunction_is_active = false;

	// Use this for initialization
	void Start () {
	}
	
	public void setActive(bool isactive)
    {
        if(isactive)
        {
            arfunction_is_active = true;
            StartCoroutine("setARfunctionActive");
        }
        else
        {
            setDisActive();
        }
    }

    IEnumerator setARfunctionActive()
    {
        arfunction.SetActive(true);
        yield return new WaitForSeconds(0.2f);
        // If setActive(false) runs during the 0.2-second wait, the flag is already false here, so
        // the interface stays hidden.
        if (arfunction_is_active)
        {
            arinterface.SetActive(true);
        }
        else
        {
            arinterface.SetActive(false);
        }
    }

    void setDisActive()
    {
        arfunction_is_active = false;
        arinterface.SetActive(false);
        arfunction.SetActive(false);
    }
	
	// Update is called once per frame
	void Update () {
	}
}
