/*
 * Drives a room-category picker with seven room buttons, each paired with one category background
 * panel that it shows or hides. Start stores the instance in a static field, hides every panel
 * through init(false), then wires all button listeners once through OnBtnClick. Each room click
 * toggles its own panel and, when opening, hides the other six, so at most one panel is visible
 * after any click. Disabling the component hides every panel again, so the screen reopens with
 * none expanded. The back and search buttons hand control to UIManager and MainUI.
 */
using UnityEngine;
using UnityEngine.UI;

public class AreaClassifyUI : MonoBehaviour {
    /// <summary>
    /// Set in Start rather than Awake, so code that reads it before this component's first Start
    /// sees null or an earlier instance.
    /// </summary>
    public static AreaClassifyUI instance;
    public Button Livingroom_btn; //客厅
    public Button kitchenroom_btn;//厨房
    public Button bedroom_btn; //卧室
    public Button childrenroom_btn;//儿童房
    public Button bathroom_btn;//浴室
    public Button diningroom_btn;//餐厅
    public Button bookroom_btn;//书房


    /// <summary>
    /// Each of these seven panels belongs to the room button at the same position in the list above
    /// and is toggled only by that button's listener.
    /// </summary>
    public GameObject Ke_classify_bg;
    public GameObject chu_classify_bg;
    public GameObject wo_classify_bg;
    public GameObject child_classify_bg;
    public GameObject yu_classify_bg;
    public GameObject can_classify_bg;
    public GameObject bookroom_classify_bg;
      
    public Button bacBtn;
    public Button searchbtn;

    static UnityEngine.Events.UnityAction jx;
    static UnityEngine.Events.UnityAction jy;

    /// <summary>
    /// Collapses any open panel whenever the object is disabled, so a panel left open is not still
    /// showing the next time this screen is enabled.
    /// </summary>
    private void OnDisable() {
        UnityEngine.Debug.Log("AreaClassifyUI OnDisable!!!");
        init(false);
    }

    // Use this for initialization
    void Start () {
        instance = this;
        init(false);
        // Must run only once per instance: AddListener appends, so a second call would make each
        // room click toggle twice and a panel would open and close again in the same click.
        OnBtnClick();
    }

    /// <summary>
    /// Sets all seven panels to the same state; false collapses everything, while true would show
    /// all seven together, a state the click handlers never produce.
    /// </summary>
    public void init(bool s)
    {
        Ke_classify_bg.SetActive(s);
        chu_classify_bg.SetActive(s);
        wo_classify_bg.SetActive(s);
        child_classify_bg.SetActive(s);
        yu_classify_bg.SetActive(s);
        can_classify_bg.SetActive(s);
        bookroom_classify_bg.SetActive(s);
    }

   public void OnBtnClick()
   {
        //当前面板的点击事件
        bacBtn.onClick.AddListener(() =>
        {
            // Hands this screen's object, as held by MainUI, to UIManager's back navigation
            // instead of hiding the screen here.
            UIManager.Instance.getInterfaceBack(MainUI.instance.Area_classify_UI);
        });

        searchbtn.onClick.AddListener(() =>
        {
            MainUI.instance.gotoSearchUI();
        });


        // Clicking an already open panel closes only that panel, since the others are already
        // hidden. Otherwise every other panel is closed as this one opens. Example: with the
        // living room panel open, a kitchen click hides it and shows the kitchen panel, and a
        // second kitchen click leaves all seven hidden.
        Livingroom_btn.onClick.AddListener(() =>
        {
            if(Ke_classify_bg.activeSelf)
            {
                Ke_classify_bg.SetActive(false);
            }
            else
            {
                Ke_classify_bg.SetActive(true);
                chu_classify_bg.SetActive(false);
                wo_classify_bg.SetActive(false);
                child_classify_bg.SetActive(false);
                yu_classify_bg.SetActive(false);
                can_classify_bg.SetActive(false);
                bookroom_classify_bg.SetActive(false);
            }
        });
        // Same toggle as the living room button, with the kitchen panel as the one that opens.
        kitchenroom_btn.onClick.AddListener(() =>
        {
            if (chu_classify_bg.activeSelf)
            {
                chu_classify_bg.SetActive(false);
            }
            else
            {
                Ke_classify_bg.SetActive(false);
                chu_classify_bg.SetActive(true);
                wo_classify_bg.SetActive(false);
                child_classify_bg.SetActive(false);
                yu_classify_bg.SetActive(false);
                can_classify_bg.SetActive(false);
                bookroom_classify_bg.SetActive(false);
            }
        });
        bedroom_btn.onClick.AddListener(() =>
        {
            if (wo_classify_bg.activeSelf)
            {
                wo_classify_bg.SetActive(false);
            }
            else
            {
                Ke_classify_bg.SetActive(false);
                chu_classify_bg.SetActive(false);
                wo_classify_bg.SetActive(true);
                child_classify_bg.SetActive(false);
                yu_classify_bg.SetActive(false);
                can_classify_bg.SetActive(false);
                bookroom_classify_bg.SetActive(false);
            }
        });
        childrenroom_btn.onClick.AddListener(() =>
        {
            if (child_classify_bg.activeSelf)
            {
                child_classify_bg.SetActive(false);
            }
            else
            {
                Ke_classify_bg.SetActive(false);
                chu_classify_bg.SetActive(false);
                wo_classify_bg.SetActive(false);
                child_classify_bg.SetActive(true);
                yu_classify_bg.SetActive(false);
                can_classify_bg.SetActive(false);
                bookroom_classify_bg.SetActive(false);
            }
        });
        bathroom_btn.onClick.AddListener(() =>
        {
            if (yu_classify_bg.activeSelf)
            {
                yu_classify_bg.SetActive(false);
            }
            else
            {
                Ke_classify_bg.SetActive(false);
                chu_classify_bg.SetActive(false);
                wo_classify_bg.SetActive(false);
                child_classify_bg.SetActive(false);
                yu_classify_bg.SetActive(true);
                can_classify_bg.SetActive(false);
                bookroom_classify_bg.SetActive(false);
            }
        });
        diningroom_btn.onClick.AddListener(() =>
        {
            if (can_classify_bg.activeSelf)
            {
                can_classify_bg.SetActive(false);
            }
            else
            {
                Ke_classify_bg.SetActive(false);
                chu_classify_bg.SetActive(false);
                wo_classify_bg.SetActive(false);
                child_classify_bg.SetActive(false);
                yu_classify_bg.SetActive(false);
                can_classify_bg.SetActive(true);
                bookroom_classify_bg.SetActive(false);
            }
        });
        // Last of the seven toggles; a new room would need its own panel added here, in init and
        // in every other handler's hide list.
        bookroom_btn.onClick.AddListener(() =>
        {
            if (bookroom_classify_bg.activeSelf)
            {
                bookroom_classify_bg.SetActive(false);
            }
            else
            {
                Ke_classify_bg.SetActive(false);
                chu_classify_bg.SetActive(false);
                wo_classify_bg.SetActive(false);
                child_classify_bg.SetActive(false);
                yu_classify_bg.SetActive(false);
                can_classify_bg.SetActive(false);
                bookroom_classify_bg.SetActive(true);
            }
        });
    }
}
