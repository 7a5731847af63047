/*
 * Drives the app's main screen. It exposes the page objects and buttons through a static instance
 * and wires the bottom buttons to page changes through UIManager. It also shows short timed
 * notices. Awake sets the instance, and Start hides the sub-pages, registers the button handlers
 * and marks the main UI as current for escape handling. The main-menu button repeats the same page
 * reset and empties UIManager's page list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using Galbevel.Data;
public class MainUI : MonoBehaviour {
    /// <summary>
    /// Set in Awake. Other classes reach pages through it; for example, CellFurnitureSuit opens
    /// Welvora_Detail_UI this way.
    /// </summary>
    public static MainUI instance;
    public Text TitleLable;
    public Button goto_searchUI_btn;
    public Button goto_feedbackUI_btn;
    public Button goto_CleanCacheUI_btn;
    public Button goto_AboutUsUI_btn;
    public Button goto_scanUI_btn;
    public Button goto_measureUI_btn;
    public Button goto_forderUI_btn;
    public Button goto_mainmenuUI_btn;


    public GameObject Main_menu_UI;
    public GameObject Scan_UI;
    public GameObject Search_UI;
    public GameObject Feedback_UI;
    public GameObject Brand_select_UI;
    public GameObject Area_classify_UI;
    public GameObject Area_result_ProductUI;
    public GameObject Forder_UI;
    public GameObject Horizontal_Measure_UI;
    public GameObject Welvora_Detail_UI;
    public GameObject Store_Detail_UI;
    public GameObject AboutUs_UI;
    public GameObject CleanCache_UI;
    public GameObject Product_Detail_UI;
    public GameObject Picture_Detail_UI;
    public GameObject Search_Product_detail_UI;
    public GameObject Search_Picture_detail_UI;
    public GameObject botton_btn_bg;

    public GameObject Wrong_code_news;
    public Text Wrong_code_newsText;
    public GameObject wrong_code_image;

    public GameObject MakeSureCallUI;

    public GameObject wallFrame_Go;

    public bool isDebug;
    void Awake() {
        // The inspector flag isDebug decides whether Unity's developer console is visible.
        Debug.developerConsoleVisible = isDebug;
        instance = this;
    }

    void Start() {
        init();

        BtnListenerManager();

        EscapeButtonManagement.currentUI = UIStateEnum.MainUI;
    }

    private void init() {
        StartCoroutine(initThread());
    }
    /// <summary>
    /// All the SetActive calls run before the single yield, so the pages are set as soon as the
    /// coroutine starts. Each field is null-checked, so unassigned pages are skipped. Pages not
    /// listed here, such as AboutUs_UI and CleanCache_UI, keep their current active state.
    /// </summary>
    IEnumerator initThread() {
        if (Main_menu_UI != null) {
            Main_menu_UI.SetActive(true);
        }
        if (Scan_UI != null) {
            Scan_UI.SetActive(false);
        }

        if (Search_UI != null) {
            Search_UI.SetActive(false);
        }

        if (Feedback_UI != null) {
            Feedback_UI.SetActive(false);
        }

        if (Brand_select_UI != null) {
            Brand_select_UI.SetActive(false);
        }

        if (Area_classify_UI != null) {
            Area_classify_UI.SetActive(false);
        }

        if (Area_result_ProductUI != null) {
            Area_result_ProductUI.SetActive(false);
        }

        if (Forder_UI != null) {
            Forder_UI.SetActive(false);
        }

        if (Horizontal_Measure_UI != null) {
            Horizontal_Measure_UI.SetActive(false);
        }

        if (Welvora_Detail_UI != null) {
            Welvora_Detail_UI.SetActive(false);
        }

        if (Store_Detail_UI != null) {
            Store_Detail_UI.SetActive(false);
        }

        if (Product_Detail_UI != null) {
            Product_Detail_UI.SetActive(false);
        }

        if (Picture_Detail_UI != null) {
            Picture_Detail_UI.SetActive(false);
        }

        if (Wrong_code_news != null) {
            Wrong_code_news.SetActive(false);
        }

        if (wrong_code_image != null) {
            wrong_code_image.SetActive(false);
        }

        yield return null;
    }

    /// <summary>
    /// Unlike init, this shows the main menu without hiding the other pages, and it resets the
    /// escape state to MainUI.
    /// </summary>
    public void enableUI() {
        Main_menu_UI.SetActive(true);
        EscapeButtonManagement.currentUI = UIStateEnum.MainUI;
    }

    /// <summary>
    /// Hides only the main menu and leaves the escape state unchanged.
    /// </summary>
    public void disableUI() {
        Main_menu_UI.SetActive(false);
    }
    public void BtnListenerManager() {
        // Resets the pages to the start layout, then empties UIManager.Instance.ui_list.
        goto_mainmenuUI_btn.onClick.AddListener(() => {
            init();
            UIManager.Instance.ui_list.Clear();
        });
        goto_searchUI_btn.onClick.AddListener(gotoSearchUI);
        goto_feedbackUI_btn.onClick.AddListener(gotoFeedbackUI);
        goto_AboutUsUI_btn.onClick.AddListener(gotoAboutUsUI);
        goto_CleanCacheUI_btn.onClick.AddListener(gotoCleanCacheUI);
        goto_measureUI_btn.onClick.AddListener(gotoMeasureUI);
        goto_forderUI_btn.onClick.AddListener(gotoForderUI);
    }
    public void gotoSearchUI() {
        // Uses the static instance, which is the same object when a single MainUI exists.
        UIManager.Instance.SetInterfaceForward(instance.Search_UI);
    }

    public void gotoFeedbackUI() {
        UIManager.Instance.SetInterfaceForward(instance.Feedback_UI);
    }

    public void gotoAboutUsUI() {
        UIManager.Instance.SetInterfaceForward(instance.AboutUs_UI);
    }

    public void gotoCleanCacheUI() {
        UIManager.Instance.SetInterfaceForward(instance.CleanCache_UI);
    }

    public void gotoForderUI() {
        // This is the only page here that is opened with the extra true argument.
        UIManager.Instance.SetInterfaceForward(Forder_UI, true);
    }

    public void gotoMeasureUI() {
        // Delegates to ARUI when it exists. Otherwise the button does nothing.
        if (ARUI.instance != null) {
            ARUI.instance.gotoMeasure();
        }
    }

    public void confirmAddToFavorite() {

        Debug.Log("Start coroutine confirm addtofavorite");
        // Shows the notice with a fixed message for one second.
        StartCoroutine(SetObjFalse(Wrong_code_news, Wrong_code_newsText, "已收藏成功！", 1.0f));
    }

    public void confirmAlreadyAddToFavoritePrevious() {
        StartCoroutine(SetObjFalse(Wrong_code_news, Wrong_code_newsText, "亲，之前已经收藏过了！", 1.0f));
    }

    /// <summary>
    /// Sets the text, shows obj and hides it after _time seconds. Overlapping calls are not
    /// coordinated: with calls at t=0 and t=0.8, the first coroutine hides the object at t=1.0, so
    /// the second message shows for only 0.2 s.
    /// </summary>
    public IEnumerator SetObjFalse(GameObject obj, Text text, string str, float _time = 1.0f) {
        text.text = str;
        obj.SetActive(true);
        yield return new WaitForSeconds(_time);
        obj.SetActive(false);
    }


    /// <summary>
    /// This sets visibility without a timer, so the notice stays until it is called again. A
    /// running SetObjFalse can still hide it when its wait ends.
    /// </summary>
    public void setNoteNews(bool _isvisible, string str = null) {
        Wrong_code_newsText.text = str;
        Wrong_code_news.SetActive(_isvisible);
    }
}
