/*
 * Switches the search screen between store mode and product mode and starts the search that
 * matches the mode. Start adds the button listeners, then Init selects product mode. Each tab
 * button sets currentStatus, recolours the labels through DisplayStatus, clears the other mode's
 * results and the input, and swaps which search control is active. ClickSearchFuc then asks the
 * active control for rows 1 to 10 of the keyword. Back returns to product mode, clears both
 * controls and the error displays, and hands Search_UI to UIManager.
 */
using EnhancedScrollerDemos.MultipleCellTypesDemo;
using UnityEngine;
using UnityEngine.UI;

public class SearchManger : MonoBehaviour
{
    public enum status
    {
        store,
        product
    }

    public status currentStatus;
    public static SearchManger instance;

    public Button back_Btn;
    public Button search_Btn;
    public Text key_word;
    public InputField input_Field;

    public Button storeBtn;
    public Button productBtn;
    public Text storeBtn_text;
    public Text productBtn_text;
    public StoreSearchControl storeSearchUi;
    public ProductSearchControl productSearchUi;

    /// <summary>
    /// The last keyword searched in each mode; both are set to null when an empty search is made.
    /// </summary>
    private string current_store_keyword;
    private string current_product_keyword;

    
    void Start()
    {
        instance = this;

        ListenAllButton();
        Init();
    }

    /// <summary>
    /// Product mode is the default; the Back button also calls this to restore it.
    /// </summary>
    public void Init()
    {
        //默认产品搜索
        currentStatus = status.product;
        DisplayStatus("product");
        storeSearchUi.gameObject.SetActive(false);
        productSearchUi.gameObject.SetActive(true);
    }

    void ListenAllButton()
    {
        // The instance checks matter because each control sets instance only in its own Start,
        // which has not run if that control was never active.
        back_Btn.onClick.AddListener(() =>
        {
            Init();

            if (SelectedCellManager.instance != null)
            {
                SelectedCellManager.instance.HideComboBox();
            }

            if (ProductSearchControl.instance != null)
            {
                ProductSearchControl.instance.Reset();
            }

            if (StoreSearchControl.instance != null)
            {
                StoreSearchControl.instance.Reset();
            }

            if (MainUI.instance != null)
            {
                MainUI.instance.Wrong_code_news.SetActive(false);
            }

            input_Field.text = "";

            // Called last, after the results and the input have been cleared, so the screen is
            // empty when it is next shown.
            UIManager.Instance.getInterfaceBack(MainUI.instance.Search_UI);
        });

        search_Btn.onClick.AddListener(ClickSearchFuc);

        storeBtn.onClick.AddListener(() =>
        {
            currentStatus = status.store;
            DisplayStatus("store");

            // Product results are cleared on leaving product mode, so coming back shows an empty
            // list.
            ProductSearchControl.instance.Reset();
            if (MainUI.instance.wrong_code_image.activeSelf)
            {
                MainUI.instance.wrong_code_image.SetActive(false);
            }
            input_Field.text = "";

            productSearchUi.gameObject.SetActive(false);
            storeSearchUi.gameObject.SetActive(true);

        });

        productBtn.onClick.AddListener(() =>
        {
            currentStatus = status.product;
            DisplayStatus("product");
            if (StoreSearchControl.instance != null)
            {
                StoreSearchControl.instance.Reset();
            }
            if (MainUI.instance.wrong_code_image.activeSelf)
            {
                MainUI.instance.wrong_code_image.SetActive(false);
            }
            input_Field.text = "";

            storeSearchUi.gameObject.SetActive(false);
            productSearchUi.gameObject.SetActive(true);

        });
    }


    public void ClickSearchFuc()
    {
        MainUI.instance.wrong_code_image.SetActive(false);
        // An empty or whitespace-only keyword clears the current mode's results and shows a prompt
        // instead of sending a request.
        if (key_word.text.Trim().Equals(""))
        {
            if (currentStatus == status.product)
            {
                productSearchUi.Reset();

            }
            else
            {
                storeSearchUi.Reset();
            }

            string message = "请输入搜索关键词！";
            StartCoroutine(MainUI.instance.SetObjFalse(MainUI.instance.Wrong_code_news, MainUI.instance.Wrong_code_newsText, message, 1.0f));

            current_store_keyword = null;
            current_product_keyword = null;
            Debug.Log("no search");
        }
        else
        {
            if (currentStatus == status.product)
            {
                // If the control for the current mode is not active in the hierarchy, the search
                // does nothing.
                if (productSearchUi.gameObject.activeInHierarchy == true)
                {
                    // The coroutine runs on this object, not on the control; "product" and
                    // "seller" are passed as the type parameter of the query.
                    StartCoroutine(productSearchUi.LoadData("product", key_word.text.Trim(), 1, 10));
                    current_product_keyword = key_word.text.Trim();
                }
            }

            if (currentStatus == status.store)
            {
                if (storeSearchUi.gameObject.activeInHierarchy == true)
                {
                    StartCoroutine(storeSearchUi.LoadData("seller", key_word.text.Trim(), 1, 10));
                    current_store_keyword = key_word.text.Trim();
                }
            }
        }

    }
    /// <summary>
    /// Accepts only "product" or "store", and any other string leaves the colours as they are; the
    /// selected tab gets the bluish colour (100,147,184) and the other gets grey (102,102,102).
    /// </summary>
    public void DisplayStatus(string str)
    {
        if (str.Equals("product"))
        {
            storeBtn_text.color = new Color(102f / 255f, 102f / 255f, 102f / 255f);
            productBtn_text.color = new Color(100f / 255f, 147f / 255f, 184f / 255f);

        }
        else if (str.Equals("store"))
        {
            storeBtn_text.color = new Color(100f / 255f, 147f / 255f, 184f / 255f);
            productBtn_text.color = new Color(102f / 255f, 102f / 255f, 102f / 255f);

        }
    }

}
