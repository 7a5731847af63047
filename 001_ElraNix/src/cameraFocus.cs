/*
 * Switches the camera to continuous autofocus when the object starts, waits two seconds, then
 * sends the InitAR event through PelteVio. The static methods switch between continuous and
 * tap-triggered focus.
 */
using UnityEngine;
using System.Collections;
using PelteVio;
using Vuforia;

public class CameraFocus : MonoBehaviour 
{
	bool isAutoFocus = false;
	IEnumerator Start() 
	{
		#region VuforiaRuntime.Instance events
		// SetFocusMode returns whether the device accepted the mode, and the result is kept in
		// isAutoFocus.
		isAutoFocus = CameraDevice.Instance.SetFocusMode(
			CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO);

		yield return new WaitForSeconds(2.0f);

		Debug.Log ("#### CameraFocus Send Event!!!");
		PelteVio.PelteVio.SendEvent (ConstEventName.InitAR);
		#endregion // VuforiaRuntime.Instance events
	}
	
	#region PRIVATE_METHODS
	
	public static void changeAutoFocusStateToAuto(){
		// then you can disable the triggering on Tap:
		CameraDevice.Instance.SetFocusMode (CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO);
	}
	
	public static void changeAutoFocusStateToTrigger(){
		// then you can enable the triggering on Tap:
		CameraDevice.Instance.SetFocusMode (CameraDevice.FocusMode.FOCUS_MODE_TRIGGERAUTO);
	}
	
	
	#endregion // PRIVATE_METHODS
}
