/*
 * Toggles a legacy Animation component between its "open" and "close" clips on each call to
 * action. isopen remembers which one played last.
 */
using iBoxDB.LocalServer;
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;
using Vuforia;
using UnityEngine.UI;
using Galbevel.Common;
using LitJson;

public class SimpleAction : MonoBehaviour
{
    private Animation anima;
    // Use this for initialization
    void Start ()
    {
    }
	
	// Update is called once per frame
	void Update ()
    {
    }

	private bool isopen = false;
    public void action()
    {
		// The component is looked up lazily; without one, action does nothing and isopen is left
		// as it was.
		if (anima == null) {
			anima = gameObject.GetComponent<Animation> ();
		}
		if (anima != null) {
			if (!isopen) {

				isopen = true;
				actionForward ();
			} else {
				isopen = false;
				actionBackward ();
			}
		}
    }

	private void actionForward(){
		anima.Play ("open");
	}
	private void actionBackward(){
		anima.Play ("close");
	}

	/// <summary>
	/// Plays "close" only when the object is open, so calling it on a closed object does nothing.
	/// </summary>
	public void reset(){
		if (isopen) {
			actionBackward ();
			isopen = false;
		}
	}
}
