/*
 * Drives the controls of the AR scene, switching between a furniture-viewing layout and a
 * measuring layout according to a static mode set before the component is enabled. Awake publishes
 * the instance, OnEnable applies the layout and clears any leftover share screen, and Start wires
 * the buttons once. Button handlers forward measure requests to the model controllers, open or
 * hide the size input panel, take a screenshot for sharing, or hide measure state and return to
 * the start scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Null is the starting mode; while it holds, OnEnable applies neither layout and a measure click
/// takes the measure-mode path.
/// </summary>
public enum ViewARorMeasureEnum { ViewAR, Measure,Null }

public class ARInterface : MonoBehaviour {


    /// <summary>
    /// Set in Awake, so static helpers such as DisplayNoticesForSeconds can tell whether an AR
    /// interface has started.
    /// </summary>
    public static ARInterface instance;
    /// <summary>
    /// Read on every OnEnable and every measure click, so it must be set before the object is
    /// enabled; a change made while enabled only alters the layout on the next enable.
    /// </summary>
    public static ViewARorMeasureEnum currentViewARorMeasure = ViewARorMeasureEnum.Null;

    public static bool init_image_target_already=false;

    public Button back_btn;
    public Button measure_btn;
    public Button set_size_btn;
    public Button Camera_btn;

    public GameObject measure_info_interface;

    public Button New_size_mask;
    public Button New_model_mask;

    /// <summary>
    /// Written by CameraSave just before the screenshot coroutine starts; it points at the PNG
    /// under persistentDataPath.
    /// </summary>
    public static string PhotoPath;
    public static string productSharePhoto;

    public GameObject left_funiture_icons;
    public GameObject left_Picture_funiture_icons;

    public GameObject Model_foucus_Mask;
    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Optional; goback deactivates it before leaving the scene and skips it when null.
    /// </summary>
    [SerializeField] private GameObject m_pAR;
    void OnEnable ()
    { 
        if (currentViewARorMeasure == ViewARorMeasureEnum.Measure)
        {
            LoadMeasureUI();
        }
        else if (currentViewARorMeasure == ViewARorMeasureEnum.ViewAR)
        {
            LoadViewARFurnitureUI();
        }
        
        // A share screen loaded by an earlier CameraSave may still exist; it is destroyed so that
        // re-entering the view starts without it.
        var _sharePhotoUI = PelteVio.GalbevelUIManager.Instance.FindUIByName("ShareImageUI2");
        if(_sharePhotoUI != null)
        {
            PelteVio.GalbevelUIManager.Instance.DestoryUI("ShareImageUI2");
        }
    }

    void LoadMeasureUI()
    {
        set_size_btn.gameObject.SetActive(true);
        left_funiture_icons.SetActive(false);
    }
    void LoadViewARFurnitureUI()
    {
        set_size_btn.gameObject.SetActive(false);
        left_funiture_icons.SetActive(true);
    }

    void Start () {

        Model_foucus_Mask.SetActive(true);
        // Listeners are added in Start, which runs once per component, so disabling and
        // re-enabling the object does not stack duplicate handlers.
        BtnListenerManger();       

    }

    void  BtnListenerManger()
    {
        back_btn.onClick.AddListener(goback);

        measure_btn.onClick.AddListener(showSelecetdObjectMeasureResult);

        set_size_btn.onClick.AddListener(enable_size_box);

        Camera_btn.onClick.AddListener(delegate {
            CameraSave();
        });

        New_size_mask.onClick.AddListener(delegate {
            New_size_mask.gameObject.SetActive(false);
        });

        New_model_mask.onClick.AddListener(delegate {
            New_model_mask.gameObject.SetActive(false);
        });
        
        ScreenshotManager.ScreenshotFinishedSaving += ScreenshotSaved;
    }
    

    /// <summary>
    /// 返回至startscene
    /// </summary>
    public void goback()
    {

        // The controller and its current model may each be absent; both are checked before the
        // model's measurement overlay is hidden.
        if(FurnitureController5.instance != null)
        {
            if(FurnitureController5.instance.mModelInfo5 != null)
            {
                FurnitureController5.instance.mModelInfo5.showMeasureResult(false);
            }
        }

        measure_info_interface.SetActive(false);

        if (m_pAR != null)
        {
            m_pAR.SetActive(false);
        }

        Debug.Log("### GoBack!!!");

        // The scene switch comes last, after the overlay, measure panel and AR object have been
        // hidden.
        SysSceneManager.GoToStartScene();
    }

    /// <summary>
    /// 跳转到ar界面上。
    /// </summary>
    public void gobackAndAddNewFurniture()
    {
        Debug.Log("ARInterface.gobackandaddnewfurniture!");
        // gotoAR(false) runs and the measure panel is hidden only when ARUI exists; otherwise only
        // a log line is written.
        if(ARUI.instance != null)
        {               
            ARUI.instance.gotoAR(false);
            measure_info_interface.SetActive(false);
            
        }
        else
        {
            Debug.Log("ARInterface.gobackandaddnewfurniture : ARUI.instance is null!");
        }
    }


    void changeMeasureState()
    {
        if(FurnitureController5.instance != null)
        {
            if(FurnitureController5.instance.mModelInfo5 != null)
            {
                FurnitureController5.instance.mModelInfo5.showMeasureResult(true);
            }
        }
    }
    void CameraSave()
    {
        Debug.Log("#### CameraSave!!!");
        
        var _gameObject = PelteVio.GalbevelUIManager.Instance.LoadUI("ShareImageUI2",UIManager.Instance.m_pHorizontalCanvas.transform);
        _gameObject.SetActive(true);

        // 截图保存的位置，分享界面由此读取
        PhotoPath = Application.persistentDataPath + "/RalvoVik.png";
        // The save runs as a coroutine, so the file at PhotoPath may not be written yet when this
        // method returns; ScreenshotSaved is subscribed to ScreenshotFinishedSaving.
        StartCoroutine(ScreenshotManager.Save("RalvoVik", "Galbevel", true));

        //close input_size_box
        var _temp_InputBoxSizeUI = PelteVio.GalbevelUIManager.Instance.FindUIByName("InputBoxSizeUI");
        if (_temp_InputBoxSizeUI != null)
        {
            _temp_InputBoxSizeUI.SetActive(false);
        }

    }   
    void ScreenshotSaved()
    {
        Debug.Log("screenshot finished saving");
    }

    /// <summary>
    /// 显示错误码！
    /// </summary>
    public static void DisplayNoticesForSeconds(string txt , float _times = 1)
    {
        // Does nothing until an ARInterface has run Awake; the notice is parented under the object
        // named Horizontal_Mesaure_UI, and txt with _times (default 1) is passed to Show.
        if(instance != null)
        {
            PelteVio.GalbevelUIManager.Instance.LoadUI("WrongCodeNotices", GameObject.Find("Horizontal_Mesaure_UI").transform).GetComponent<WrongCodeNotices>().Show(txt, _times);
        }
    }
    
    /// <summary>
    /// 显示or关闭输入尺寸的界面
    /// </summary>
    /// <param name="state"></param>
    public void enableSetSize(bool state = true)
    {
        // true loads the panel under this object's transform and activates it; false only
        // deactivates an already loaded panel, leaving it loaded for the next open.
        if (state == true)
        {
            //打开输入尺寸信息的界面
            GameObject _tem_inputsize_UI = PelteVio.GalbevelUIManager.Instance.LoadUI("InputBoxSizeUI", gameObject.transform);
            if (_tem_inputsize_UI != null)
            {
                _tem_inputsize_UI.SetActive(true);
            }

        }
        else
        {
            //关闭输入尺寸信息的界面
            var _temp_inputsizeUI = PelteVio.GalbevelUIManager.Instance.FindUIByName("InputBoxSizeUI");
            if(_temp_inputsizeUI != null)
            {
                _temp_inputsizeUI.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 当点击按钮时，显示，打开输入尺寸的界面。
    /// </summary>
    void enable_size_box()
    {
        
        enableSetSize();
    }     
    /// <summary>
    /// 点击测量按钮时，如果处于VuforiaAR模式重，执行该函数。
    /// </summary>
    public void showSelecetdObjectMeasureResult()
    {
        // In ViewAR mode the result comes from ModelControl5; in Measure or Null mode
        // changeMeasureState shows it on FurnitureController5's current model.
        if(currentViewARorMeasure == ViewARorMeasureEnum.ViewAR)
        {
            if(ModelControl5.instance!= null)
            {
                ModelControl5.instance.showMeasureResult();
            }
        }
        else
        {
            changeMeasureState();
        }
    }
}
