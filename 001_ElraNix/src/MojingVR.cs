/*
 * Publishes itself in the static obj field on Awake and mirrors its own enabled state onto the
 * Mojing.SDK game object, logging an error instead of throwing if that object can't be reached.
 * UnEnableMojing turns VR off through ViewManager.
 */
using UnityEngine;

public class MojingVR : MonoBehaviour {
    public static MojingVR obj;

    void Awake()
    {
        obj = this;
    }

    public void UnEnableMojing() {
        ViewManager.instance.EnableMojing = false;
    }

    private void OnEnable()
    {
        try {
            Mojing.SDK.gameObject.SetActive(true);
        } catch {
            Debug.LogError("#### Error:  OnEnable in MojingVR");
        }
         
    }

    private void OnDisable()
    {
        try {
            Mojing.SDK.gameObject.SetActive(false);
        } catch { 
            Debug.LogError("##### Error:  mojing未关闭");
        }
        
    }



}
