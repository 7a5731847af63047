/*
 * A confirmation popup that hides itself in Awake. It appears only when wifi-only downloading is
 * on and the device is on a carrier data network; OK turns that setting off and saves it, and
 * Cancel hides the popup.
 */
using UnityEngine;
using UnityEngine.UI;

using ElraNix.DataNotConfuser;

public class UIDownLoad:MonoBehaviour {

    /// <summary>
    /// Assigned in Awake, so it is null until this object has awakened.
    /// </summary>
    public static UIDownLoad instance;

    void Awake() {
        instance = this;
        this.gameObject.SetActive(false);
    }

    public void ShowBasedOnNetWork() {
        if (UserConfig.downFileOnlyWifi && Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork) {
            this.gameObject.SetActive(true);
        }
    }

    public void Click_OK() {
        UserConfig.downFileOnlyWifi = false;
        SSystemSet.SaveDownFileOnlyWifiState();
    }

    public void Click_Cancel() {
        this.gameObject.SetActive(false);
    }
}
