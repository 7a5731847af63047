/*
 * Saves a screenshot through ScreenshotManager when the button is clicked, passing removeCanvas
 * along. The manager's static ScreenshotFinishedSaving event then shows the share UI and sets
 * saved.
 */
using UnityEngine;
using UnityEngine.UI;

public class SimpleScreenShot : MonoBehaviour {
	public Button screenshotbtn;
	public Canvas removeCanvas;
	public GameObject mShareUI;
	bool saved = false;
	// Use this for initialization
	void Start () {
		ScreenshotManager.ScreenshotFinishedSaving += ScreenshotSaved;
		screenshotbtn.onClick.AddListener(takeScreenShot);
	}
	public void takeScreenShot()
	{
		StartCoroutine(ScreenshotManager.Save("Galbevel", "GalbevelShiFu", true,removeCanvas));
    }
    private void saveTexture()
    {
        StartCoroutine("SaveAssetImage");
    }
	void OnDestroy () {
		// Unsubscribing from the static event keeps it from calling back into a destroyed object.
		ScreenshotManager.ScreenshotFinishedSaving -= ScreenshotSaved;
	}
	void ScreenshotSaved()
	{
		Debug.Log("screenshot finished saving");
		mShareUI.SetActive(true);
		saved = true;
	}
}
