/*
 * Decides whether the guide screens should show by comparing a version string stored in
 * PlayerPrefs with the local version code.
 */
using PelteVio;
using ElraNix.DataNotConfuser;
using UnityEngine;

public class UserGuideManager : MonoBehaviour {

    public GameObject mainPageGuideOne;
    public GameObject mainPageGuideTwo;
    public GameObject arGuideOne;
    public GameObject arGuideTwo;
    
    private string usedversion = "UsedVersion";

    void Start() {
        
    }
 
    void Update() {
       
    }

    /// <summary>
    /// 判断是否为第一次使用本应用
    /// </summary>
    public bool checkUsedVersion() {
        //第一次使用该应用
        if (!PlayerPrefs.HasKey(usedversion)) {
            // On the first run it records the current version and returns false, so the guides
            // stay.
            PlayerPrefs.SetString(usedversion, StaticFunctionList.GetLocalVersionCode());
            return false;
        }
        //非第一次使用该应用
        else if (PlayerPrefs.GetString(usedversion) == StaticFunctionList.GetLocalVersionCode()) {
            // On a repeat run of the same version, the four guide objects and this manager are
            // destroyed and true is returned.
            Destroy(mainPageGuideOne);
            Destroy(mainPageGuideTwo);
            Destroy(arGuideOne);
            Destroy(arGuideTwo);
            Destroy(gameObject);
            return true;
        }
        //版本更新
        else {
            // A different stored version counts as an update, so the guides show again once per
            // new version.
            PlayerPrefs.SetString(usedversion, StaticFunctionList.GetLocalVersionCode());
            return false;
            
        }
    }
}
