/*
 * Starts analytics with an app key and channel, then reports the Login level as started.
 */
using UnityEngine;

public class GalbevelInstallCout : MonoBehaviour {

	// Use this for initialization
	void Start () {
        Umeng.Analytics.StartWithAppKeyAndChannelId("YOUR_UMENG_APP_KEY", "App Store");
        Umeng.GA.StartLevel("Login");

	}
	
	void Update () {
		
	}
}
