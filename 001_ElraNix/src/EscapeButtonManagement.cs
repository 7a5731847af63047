/*
 * Handles the Escape key for the whole app. Update detects one press at a time and calls
 * escapeOperation. That method closes the topmost thing it finds in a fixed order: share screens,
 * the AR view, the detail views, then UIManager's interface stack. When the stack is empty, it
 * shows a confirm-quit panel, whose buttons either hide it or quit the application.
 */
using UnityEngine;
using PelteVio;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class EscapeButtonManagement : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the most recently awakened instance wins.
    /// </summary>
    public static EscapeButtonManagement instance;

    public GameObject masksureEscapeUI;
    public Button Cancel;
    public Button SureEscape;

    /// <summary>
    /// Latches one Escape press so the handler runs once per press rather than every frame the key
    /// is held.
    /// </summary>
    public bool isKeyDown = false;
    public static UIStateEnum currentUI = UIStateEnum.Null;

    private void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start()
    {
        // The confirm panel starts hidden and appears only when Escape is pressed with an empty UI
        // stack.
        masksureEscapeUI.SetActive(false);

        Cancel.onClick.AddListener(() => {
            masksureEscapeUI.SetActive(false);
        });

        SureEscape.onClick.AddListener(() => {
            Application.Quit();
        });
    }
	
	// Update is called once per frame
	void Update () {

        // GetKey stays true while the key is held. The latch turns that into a single call on the
        // first frame.
        if (Input.GetKey(KeyCode.Escape))
        {
            if (!isKeyDown)
            {
                escapeOperation();
                isKeyDown = true;
            }
        }
        else if (Input.GetKeyUp(KeyCode.Escape)) 
        {
            // GetKeyUp fires on the release frame, when GetKey is already false. That frame resets
            // the latch for the next press.
            if (isKeyDown)
            {
                isKeyDown = false;
            }
        }
    }

    private void escapeOperation()
    {
        // An open share screen takes priority over everything else, and handling it ends this
        // press.
        GameObject sUI_obj = GalbevelUIManager.Instance.FindUIByName("ShareAppUI");
        if (sUI_obj != null)
        {
            if (sUI_obj.activeSelf)
            {
                sUI_obj.GetComponent<ShareAppUI>().OnClickBackBtn();
                return;
            }
        }
        
        sUI_obj = GalbevelUIManager.Instance.FindUIByName("ShareImageUI2");
        if (sUI_obj != null)
        {
            if (sUI_obj.activeSelf)
            {
                GalbevelUIManager.Instance.DestoryUI("ShareImageUI2");
                return;
            }
        }
        
        print("escapeOperation in escapeButtonManagement!!!");

        // An active AR interface handles the press through its goback.
        if(ARInterface.instance != null)
        {
            if (ARInterface.instance.gameObject.activeSelf)
            {
                ARInterface.instance.goback();
                return;
            }
        }

        // If either detail view's isHideDetailsUI returns true, this press ends here.
        if(ProductDetails.isHideDetailsUI() || PictureDetails.isHideDetailsUI())
        {
            return;
        }
        
        // The last element of ui_list is treated as the top of the stack. Example: with a count of
        // 2, index 1 is the top.
        int ui_list_count = UIManager.Instance.GetListLenth();

        // Escape with nothing on the stack asks before quitting instead of quitting at once.
        if(ui_list_count == 0)
        {
            masksureEscapeUI.SetActive(true);
        }
        
        else if(MainUI.instance.Horizontal_Measure_UI.activeSelf && ARInterface.instance.back_btn != null)
        {
            ARInterface.instance.goback();
        }

        else
        {
            // Each branch does extra cleanup for a specific top screen. For example, when the top
            // is Scan_UI, the main menu and bottom bar are shown again.
            if(UIManager.Instance.ui_list[ui_list_count-1] == MainUI.instance.Scan_UI)
            {
                MainUI.instance.Main_menu_UI.SetActive(true);
                MainUI.instance.botton_btn_bg.SetActive(true);
            }
            else if(UIManager.Instance.ui_list[ui_list_count - 1] == MainUI.instance.Area_result_ProductUI)
            {
                if(AreaSearchControl.instance != null)
                {
                    AreaSearchControl.instance.AreaResultDisable();
                }
            }

            else if(UIManager.Instance.ui_list[ui_list_count - 1] == MainUI.instance.Store_Detail_UI)
            {
                if(StoreDestailControl.instance != null)
                {
                    StoreDestailControl.instance.goback(false);
                }
            }
            
            else if(UIManager.Instance.ui_list[ui_list_count - 1] == MainUI.instance.Forder_UI)
            {
                if (EnhancedScrollerDemos.MultipleCellTypesDemo.ProductFavoriteUI.instance != null)
                {
                    if (EnhancedScrollerDemos.MultipleCellTypesDemo.SelectedCellManager.instance != null)
                    {
                        EnhancedScrollerDemos.MultipleCellTypesDemo.SelectedCellManager.resetSelectedProductData();
                        EnhancedScrollerDemos.MultipleCellTypesDemo.SelectedCellManager.resetSelectedPictureData();
                    }
                    EnhancedScrollerDemos.MultipleCellTypesDemo.ProductFavoriteUI.instance.mScrollerMenu.scroller.RefreshActiveCellViews();
                }
            }

            // These resets run for any top screen, after the branch-specific cleanup above.
            if (EnhancedScrollerDemos.MultipleCellTypesDemo.SelectedCellManager.instance != null)
            {
                EnhancedScrollerDemos.MultipleCellTypesDemo.SelectedCellManager.instance.HideComboBox();
            }

            if(MainUI.instance.wrong_code_image.activeSelf)
            {
                MainUI.instance.wrong_code_image.SetActive(false);
            }
            if(ProductSearchControl.instance != null)
            {
                ProductSearchControl.instance.Reset();
            }

            if (StoreSearchControl.instance != null)
            {
                StoreSearchControl.instance.Reset();
            }
            
            // Pops the top screen last, after all the cleanup for it has run.
            UIManager.Instance.getInterfaceBack(UIManager.Instance.ui_list[ui_list_count - 1]);
        }
    }
}
