/*
 * Switches the app between a portrait canvas and a landscape AR or measuring view, and is
 * reachable through a static instance set in Awake. gotoAR and gotoMeasure set shared static state
 * such as ARInterface.currentViewARorMeasure and the status bar, then start one of the transition
 * coroutines. Each coroutine toggles canvases, changes Screen.orientation and waits a frame
 * between steps, so each change is applied before the next one runs. The portrait transition also
 * updates EscapeButtonManagement.currentUI so the back button goes to the right screen. A loader
 * passed to RegisterDatasetLoader is used only by the measure transition, to start image-target
 * tracking.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ARUI : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it is valid only after this object has woken; nothing in this class clears
    /// it.
    /// </summary>
    public static ARUI instance;
    public GameObject verticalCanvas;
    public GameObject horizontalCanvas;
    public GameObject ar;
    /// <summary>
    /// Stays null until RegisterDatasetLoader is called, and in that case the measure transition
    /// skips starting tracking.
    /// </summary>
    DynamicDataSetLoader datasetLoader;
    
    void Awake()
    {
        ARUI.instance = this;
    }

    void Start()
    {
    }

    void Update()
    {
    }

    public void RegisterDatasetLoader(DynamicDataSetLoader _loader)
    {
        datasetLoader = _loader; 
    }

    public void gotoMeasure()
    {
        // The mode is set before the coroutine starts, so it already reads Measure during the
        // frames the transition waits.
        ARInterface.currentViewARorMeasure = ViewARorMeasureEnum.Measure;
        StartCoroutine(trans2HorizontalCanvasMeasure());
    }

    public void gotoAR(bool isAR, EnhancedScrollerDemos.MultipleCellTypesDemo.ProductPara _para = null)
    {
        Debug.Log("gotoAR");
        // The portrait branch leaves currentViewARorMeasure unchanged and only changes the status
        // bar and canvases.
        if (isAR)
        {
            ApplicationChrome.statusBarState = ApplicationChrome.States.Hidden;
            ARInterface.currentViewARorMeasure = ViewARorMeasureEnum.ViewAR;
            StartCoroutine(trans2HorizontalCanvas());
        }
        else
        {
            ApplicationChrome.statusBarState = ApplicationChrome.States.TranslucentOverContent;
            StartCoroutine(trans2VerticalCanvas());
        }
    }


    public IEnumerator trans2VerticalCanvas()
    {
        if (ARInterface.instance!=null)
        {
            // Size setting is turned off before the landscape views are hidden.
            ARInterface.instance.enableSetSize(false);
        }
        horizontalCanvas.SetActive(false);
        ar.SetActive(false);
        // The portrait orientation is requested only after the AR root is inactive, and the
        // vertical canvas is shown only a frame after the rotation.
        yield return new WaitForEndOfFrame();
        Screen.orientation = ScreenOrientation.Portrait;
        yield return new WaitForEndOfFrame();
        verticalCanvas.SetActive(true);
        yield return new WaitForEndOfFrame();
        if (FurnitureController5.instance != null)
        {
            if (FurnitureController5.instance.mModelInfo5 != null)
            {
                FurnitureController5.instance.mModelInfo5.setActive(false);
            }
        }
        // Coming back from ARUI returns the back-button state to the product list; any other
        // state, MeasureUI for example, falls back to MainUI.
        if (EscapeButtonManagement.instance != null)
        {
            if (EscapeButtonManagement.currentUI== UIStateEnum.ARUI)
            {
                EscapeButtonManagement.currentUI = UIStateEnum.ProductListUI;
            }
            else
            {
                EscapeButtonManagement.currentUI = UIStateEnum.MainUI;
            }
        }
    }

    /// <summary>
    /// Activates the AR root at once; the single yield only lets this be started with
    /// StartCoroutine.
    /// </summary>
    public IEnumerator setARactive()
    {
        ar.SetActive(true);
        yield return null;
    }

    public IEnumerator trans2HorizontalCanvasMeasure()
    {
        // The escape state and the hidden vertical canvas come first, and the furniture list is
        // reset and its previews are cleared before the rotation.
        EscapeButtonManagement.currentUI = UIStateEnum.MeasureUI;
        verticalCanvas.SetActive(false);
        if (FurnitureIconList.instance != null)
        {
            FurnitureIconList.instance.resetFurnitureIconList();
            FurnitureIconList.instance.clearPreModels();
        }
        yield return new WaitForEndOfFrame();
        Screen.orientation = ScreenOrientation.LandscapeLeft;
        yield return new WaitForEndOfFrame();
        ar.SetActive(true);
        horizontalCanvas.SetActive(true);
        yield return new WaitForEndOfFrame();
        // Unlike the AR transition, measuring turns size setting on.
        if (ARInterface.instance !=null)
        {
            ARInterface.instance.enableSetSize(true);
        }
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        ApplicationChrome.statusBarState = ApplicationChrome.States.Hidden;
        CameraFocus.changeAutoFocusStateToAuto();
        yield return new WaitForEndOfFrame();
        // Tracking starts last, after the status bar and autofocus are set.
        if (datasetLoader!=null)
        {
            datasetLoader.initImageTargetTracking();
        }
    }

    public IEnumerator trans2HorizontalCanvas()
    {
        EscapeButtonManagement.currentUI = UIStateEnum.ARUI;
        verticalCanvas.SetActive(false);
        yield return new WaitForEndOfFrame();
        // Waits for both the end of the frame and the next physics step before it rotates to
        // landscape.
        yield return new WaitForFixedUpdate();
        Screen.orientation = ScreenOrientation.LandscapeLeft;
        yield return new WaitForEndOfFrame();
        Debug.Log("trans2HorizotalCanvas continue:");
        ar.SetActive(true);
        horizontalCanvas.SetActive(true);
        ApplicationChrome.statusBarState = ApplicationChrome.States.Hidden;
        if (ARInterface.instance !=null)
        {
            ARInterface.instance.enableSetSize(false);
        }
        // The first entry into AR clears the colour buffer to black, waits briefly,
        // reactivates the view and loads AR content; later entries skip all of this.
        if (!ARInterface.init_image_target_already)
        {
            // Clears only the colour buffer and leaves depth untouched.
            GL.Clear(false, true, Color.black);
            yield return new WaitForSeconds(0.1f);
            ar.SetActive(true);
            horizontalCanvas.SetActive(true);
            yield return new WaitForEndOfFrame();
            if (ARContent.intance != null)
            {
                Debug.Log("loadARContent : SelectedCellManager.selected_product_data_list.Count: " + EnhancedScrollerDemos.MultipleCellTypesDemo.SelectedCellManager.selected_product_data_list.Count);
                // Waiting on the nested coroutine means the status bar reset and autofocus below
                // run only after the AR content has loaded.
                yield return StartCoroutine(ARContent.intance.loadARContent());
            }
        }
        ApplicationChrome.statusBarState = ApplicationChrome.States.Hidden;
        yield return new WaitForEndOfFrame();
        CameraFocus.changeAutoFocusStateToAuto();
    }
}
