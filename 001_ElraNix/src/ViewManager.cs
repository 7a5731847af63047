/*
 * Persistent controller for the house viewing scene. It switches between a normal view (m_pComm)
 * and a VR view (m_pVR) through the EnableMojing property, backed by the static s_bVR flag. Awake
 * stores the singleton, keeps it across scene loads and hides it until Goto3D shows it with a
 * start pose and the chosen mode. Switching modes copies the position between the two
 * start-position objects so the viewer stays in place. Buttons start panorama or effect loads, or
 * return to the start scene.
 */
using ElraNix.DataNotConfuser;
using UnityEngine;
using PelteVio;

public class ViewManager : MonoBehaviour {
    /// <summary>
    /// 自身
    /// </summary>
    public static ViewManager instance;
    /// <summary>
    /// Static so other scripts can read the current mode; the EnableMojing setter writes it.
    /// </summary>
    public static bool s_bVR = false;

    public GameObject m_pVR;
    public GameObject m_pComm;

    [SerializeField]
    private GameObject m_pFirstPostion;
    [SerializeField]
    private GameObject m_pVRFirstPostion;
    [SerializeField]
    private GameObject m_pGotoVRPanel;

    /// <summary>
    /// 初始的位置
    /// </summary>
    public class FirstCharacterPostion
    {
        /// <summary>
        ///  坐标
        /// </summary>
        public Vector3 pos;
        /// <summary>
        ///  角度
        /// </summary>
        public Quaternion rot;
    }

    private FirstCharacterPostion m_vStartPostion = new FirstCharacterPostion();

    /// <summary>
    /// 初始化自身,防止销毁
    /// </summary>
    void Awake() {
        instance = this;
        DontDestroyOnLoad(gameObject);
        // It starts hidden, and Goto3D is what shows it, so Update does not run until then.
        gameObject.SetActive(false);
    }

    void Update() {
        //屏蔽在3D模式下退出
        if (!s_bVR) {
            return;
        }
        // Escape (the Android back key) or a double tap with the first finger leaves VR; in normal
        // view Update returns early, so these inputs do nothing.
        if (Input.GetKey(KeyCode.Escape) || (Input.touchCount > 0 && Input.touches[0].tapCount >= 2)) {
            Debug.Log("=========退出魔镜===========");
            Debug.Log("### in update exit enable mojing type!");
            EnableMojing = false;
            if (Mojing.SDK.gameObject) {
                Debug.Log("=============Mojing============ ");
                Destroy(Mojing.SDK.gameObject);
            }
        }
    }

    void OnDisable() {
    }

    void OnDestroy() {
        Debug.LogWarning("Destroy ETCInput!!!");
        // On destruction, every ETCInput component FindObjectsOfType returns is destroyed along
        // with this manager.
        ETCInput[] pETCinput = FindObjectsOfType<ETCInput>();
        for (int i = 0; i < pETCinput.Length; i++) {
            Destroy(pETCinput[i]);
        }
    }

    public void Click_Back_Button() {
        // 去首页
        SysSceneManager.GoToStartScene();
        // Recover runs after the start scene is requested; it hides both views and unloads the
        // current load.
        Recover();
    }

    public void Click_Panorama_Button() {
        // The three flags choose what to download: both kinds of pictures, as scene Effect switches between them.
        DownHouse.DownHouseData(UserConfig.selectHouseDetailsData, true, true, false);
        SysLoad.instance.Load();

        UserConfig.loadViewMode = ViewMode.Panorama;
    }

    public void Click_Effect_Button() {
        // This differs from Panorama only in the view mode recorded for the loader.
        DownHouse.DownHouseData(UserConfig.selectHouseDetailsData, true, true, false);
        SysLoad.instance.Load();

        UserConfig.loadViewMode = ViewMode.Effect;
    }

    //增加收藏
    public void Click_Collection_Button() {
        Debug.LogError("收藏的取消or添加");
    }

    public void Goto3D(bool show, FirstCharacterPostion firstPostion, bool vrView = false) {
        // Both views are reset and the current load is unloaded first, so the setter below starts
        // with both views hidden.
        Recover();
        // The caller's object is stored by reference, so zeroing its rotation here also changes
        // the caller's copy.
        m_vStartPostion = firstPostion;
        m_vStartPostion.rot = Quaternion.Euler(Vector3.zero);
        // Activating here lets Update run; setting EnableMojing afterwards decides which of the
        // two views appears.
        gameObject.SetActive(show);

        EnableMojing = vrView;
    }

    /// <summary>
    /// 将场景初始化（还原）
    /// </summary>
    public void Recover() {
        m_pVR.SetActive(false);
        m_pComm.SetActive(false);
        SysLoad.instance.UnLoad();
    }

    public void Click_VR_Button() {
        m_pGotoVRPanel.SetActive(true);
    }

    public void Click_GotoVR_Button() {
        Debug.Log("============== Click GotoVR================");
        m_pGotoVRPanel.SetActive(false);
        EnableMojing = true;
    }


    /// <summary>
    /// VR开关
    /// </summary>
    public bool EnableMojing {
        get { return s_bVR; }
        set {
            if (value) {
                Debug.Log("=====MojingVR======" + value);
            } else {
                Debug.Log("=====MojingVR======" + value);
            }
            Debug.Log("### ViewManager.EnableMojing: value : " + value);
            Debug.Log("###  EnableMojing: " + value);
            Debug.Log("### Time FrameRate: " + Time.frameCount);
            try {
            } catch(System.Exception e) {
                Debug.Log("### Error: " + e.ToString());
            }

            // Both views are turned off before one is turned on, so the two are not active at the
            // same moment during the switch.
            m_pVR.SetActive(false);
            m_pComm.SetActive(false);
            m_pVR.SetActive(value);
            m_pComm.SetActive(!value);

            Debug.Log("### ViewManager.EnableMojing.value : " + value);
            // Entering VR copies the normal start position to the VR start object. Leaving VR
            // copies it back and zeroes the normal view's rotation. For example, standing at
            // (3,0,5) in VR, leaving puts the normal view at (3,0,5) facing world forward.
            if (value) {
                m_vStartPostion.pos = m_pFirstPostion.transform.position;
                m_pVRFirstPostion.transform.position = m_vStartPostion.pos;
            }
            else {
                m_vStartPostion.pos = m_pVRFirstPostion.transform.position;
                m_pFirstPostion.transform.position = m_vStartPostion.pos;
                m_pFirstPostion.transform.rotation = Quaternion.Euler(Vector3.zero);
            }
            s_bVR = value;

            Debug.Log("### ViewManager.EnableMojing: FindObjectOfType!!! ");

            // Leaving VR removes the first Mojing object found right away rather than at the end
            // of the frame.
            if (!value && FindObjectOfType<Mojing>()) {
                Debug.Log("#### DestroyImmediate !!!!!"); 
                DestroyImmediate(FindObjectOfType<Mojing>().gameObject);
            }

            Debug.Log("### finish set ViewManager.EnableMojing!!!");
        }
    }



}
