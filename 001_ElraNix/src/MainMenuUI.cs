/*
 * Drives the app's main menu screen: on start it shows the menu, hides side panels, uses a
 * PlayerPrefs key to decide whether to show the first-run mask, wires the buttons and fills in the
 * weekday and date. The static instance lets other scripts call enableUI, disableUI,
 * confirmAddToFavorite or setNoteNews, and screen changes write EscapeButtonManagement.currentUI
 * to record which screen is current. A random care tip is put into tip_text when the menu is
 * shown, and Update scrolls that text from start_obj toward end_obj every frame. Short messages
 * share one panel, Wrong_code_news, which the SetObjFalse coroutine shows for a set time.
 */
using UnityEngine;
using System.Collections;
using EnhancedScrollerDemos.MultipleCellTypesDemo;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;
using Vuforia;

/// <summary>
/// 主菜单UI逻辑部分
/// </summary>
public class MainMenuUI : MonoBehaviour {

    /// <summary>
    /// Set in Awake, so it holds the last MainMenuUI that woke; other scripts reach the menu
    /// through it.
    /// </summary>
    public static MainMenuUI instance;
    private static Dictionary<string, int> my;
    public bool is_output_log = true;

    public GameObject main_menu_ui;

    public GameObject Scan_UI;      // 二维码扫描相关UI
    public GameObject Measure_UI;   // 测量相关UI
    public GameObject Feedback_UI;  // 反馈相关UI
    public GameObject ModeDetailUI;  //绘制中产品详细界面，应该放置在摄像头相关页面下，暂时放置主菜单
    public GameObject ForderUI;      //文件详细页面
    public GameObject HelpUI;        //帮助页面

    public Button goto_favorite_btn;//收藏夹
    public Button goto_scanQR_btn;  // 扫描二维码按钮
    public Button goto_measure_btn; // 测量按钮
    public Button goto_feedback_btn;// 反馈按钮

    public Text tip_text;           // 不同提示信息文本
    public int tip_speed;           // 不同提示信息飘动时的速度 
    public Transform start_obj;     // tip信息起始位置 
    public Transform end_obj;       // tip信息最终消失位置
    public GameObject NewPlayerMask;//  新手蒙版
    public Button mask_ok_btn;  // 知道了按钮

    public Text Weekday;//显示今天星期几
    public Text Monthday;//显示今天几月几日
    public InputField code_input;           // 识别码输入框
    public GameObject Wrong_code_news;      //识别码输入错误
    public Text Wrong_code_newsText;        //识别码错误内容
    public Button code_ok_Btn; //识别码确认按钮
    public Button Code_Help_btn; //识别码错误帮助按钮
    public Button Help_Back_btn; //帮助界面返回按钮

    public GameObject ar;//识别平面

    public GameObject welvoRaDetailUi;//产品详情界面
    /// <summary>
    /// 判断和修改是否显示调试信息
    /// 若需要显示， 则将变量修改为true, 否则置为false
    /// </summary>
    void Awake()
    {
        instance = this;
        // The inspector flag is copied into Unity's developer console visibility once, at Awake;
        // changing is_output_log later has no effect here.
        Debug.developerConsoleVisible = is_output_log;
    }



    // Use this for initialization
    void Start () {
        main_menu_ui.SetActive(true);
        EscapeButtonManagement.currentUI = UIStateEnum.MainUI;

        Wrong_code_news.SetActive(false);
        // The tip starts at the local origin rather than at start_obj, so the first scroll runs
        // from there toward end_obj.
        tip_text.transform.localPosition = new Vector3(0, 0, 0);
       
        //判断是否首次打开app,首次打开则在主页上面蒙上一层教学蒙版，非首次则不显示
        if (!PlayerPrefs.HasKey("firstopen_mask"))
        {
            // Only the presence of the key is checked; the stored value is not read here, so the
            // mask shows on the first run or after PlayerPrefs are cleared.
            PlayerPrefs.SetString("firstopen_mask", "newplayer_mask");
            NewPlayerMask.SetActive(true);
        }
        else
        {
            NewPlayerMask.SetActive(false);
        }

        // main_menu_ui was activated above, so this check passes and a tip is set at start.
        if (main_menu_ui.activeSelf)
        {
            // Random.Range with int bounds excludes the upper bound, so this gives an index from 0
            // to 18.
            ShowTipNew(Random.Range(0, 19), tip_text);
        }

        ProductInfoParse.onParseError += onParseProductDataError;
        // Each call adds listeners again; Start calls it once, and a second call would make each
        // button run its handlers twice.
        BtnListenerManager();
        ShowDataTime();
        
        //把可能会开启的界面先关闭
        Measure_UI.SetActive(false);
        ModeDetailUI.SetActive(false);
        ForderUI.SetActive(false);
        HelpUI.SetActive(false);
    }

    /// <summary>
    /// 主界面按钮监听管理
    /// </summary>
    public void BtnListenerManager()
    {
        goto_favorite_btn.onClick.AddListener(gotoFavortieUI);
        goto_measure_btn.onClick.AddListener(gotoMeasureUI);
        // Only records the feedback state and swaps the tip; it does not activate Feedback_UI
        // itself.
        goto_feedback_btn.onClick.AddListener(() => {
            EscapeButtonManagement.currentUI = UIStateEnum.FeedbackUI;
            ShowTipNew(Random.Range(0, 19), tip_text);
        });

        mask_ok_btn.onClick.AddListener(() =>
        {
            NewPlayerMask.SetActive(false);
        });
        Code_Help_btn.onClick.AddListener(() =>
        {
            HelpUI.SetActive(true);
        });
        code_ok_Btn.onClick.AddListener(gotoCodeIdentifyUI);
        Help_Back_btn.onClick.AddListener(BacktoMainUI);
    }

    /// <summary>
    /// 使MainMenuUI显示
    /// </summary>
    public void enableUI()
    {
        main_menu_ui.SetActive(true);
        EscapeButtonManagement.currentUI = UIStateEnum.MainUI;
        ShowTipNew(Random.Range(0, 19), tip_text);
    }

    /// <summary>
    /// 使MainMenuUI隐藏
    /// </summary>
    public void disableUI()
    {
        main_menu_ui.SetActive(false);
    }

    /// <summary>
    /// 进入扫描二维码页面
    /// </summary>
    public void gotoQRScanUI()
    {
    }

    /// <summary>
    /// 进入收藏夹页面
    /// </summary>
    public void gotoFavortieUI()
    {
        if (ProductFavoriteUI.instance != null)
        {
            if (EscapeButtonManagement.instance != null)
            {
                // The state changes only when both singletons exist; this method does not open the
                // favorites screen itself.
                EscapeButtonManagement.currentUI = UIStateEnum.ProductListUI;
            }
        }
    }

    //跳转到底部菜单进入测量UI(跳转到AR识别界面，之后则是到测量界面了)
    public void gotoMeasureUI()
    {

        if (ARUI.instance != null)
        {
            ARUI.instance.gotoMeasure();
            // State is set only after ARUI has switched, so when ARUI is missing the state keeps
            // its previous value.
            EscapeButtonManagement.currentUI = UIStateEnum.MeasureUI;
        }
    }

    //从帮助页面返回主界面
    public void BacktoMainUI()
    {
        // enableUI also records MainUI as current and picks a new tip before the help page is
        // hidden.
        enableUI();
        HelpUI.SetActive(false);
    }
    //确认输入的识别码
    public void gotoCodeIdentifyUI()
    {

       string identify_code = code_input.text;

        // Accepts exactly 10 characters; a 5- or 11-character entry is cleared and the error panel
        // shows for one second.
        if (string.IsNullOrEmpty(identify_code) || identify_code.Length != 10)
        {
            code_input.text = "";
            StartCoroutine(SetObjFalse(Wrong_code_news,Wrong_code_newsText, "请输入正确的识别码", 1));
        }
        else
        {
            if (ProductInfoParse.instance != null)
            {
                // The parse result is not used here, and the input is cleared whether or not a
                // parser exists.
                ProductInfoParse.instance.ProductInfoParseFromCode(identify_code);
            }
            code_input.text = "";
        }
    }

    public void confirmAddToFavorite() {
        Debug.Log("Start coroutine confirm addtofavorite");
        // Reuses the error-message panel to show a success message for one second.
        StartCoroutine(SetObjFalse(Wrong_code_news,Wrong_code_newsText, "已收藏成功！", 1));
    }


    /// <summary>
    /// 当解析数据错误时调用
    /// </summary>
    private void onParseProductDataError()
    {
    }

    private void ShowDataTime()
    {
        // DayOfWeek.ToString gives the English enum name regardless of locale, and the switch maps
        // it to the Chinese day numeral.
        string day = System.DateTime.Now.DayOfWeek.ToString();
        switch (day)
        {
            case "Monday":
                day = "一";
                break;
            case "Tuesday":
                day = "二";
                break;
            case "Wednesday":
                day = "三";
                break;
            case "Thursday":
                day = "四";
                break;
            case "Friday":
                day = "五";
                break;
            case "Saturday":
                day = "六";
                break;
            case "Sunday":
                day = "日";
                break;
        }
        Weekday.text = day;
        // Month and day are not zero-padded, so month 3 day 5 shows as 3月5日.
        Monthday.text = System.DateTime.Now.Month + "月" + System.DateTime.Now.Day + "日";
    }


    /// <summary>
    /// 提示信息不断向终点飘动，到达终点之后立马回到起点重新开始飘动
    /// </summary>
    private void Trans_Tiplable()
    {
        Vector3 start_point = start_obj.localPosition;
        Vector3 end_point = end_obj.localPosition;
        // Moves a fixed 0.1 × tip_speed local units per frame, so speed depends on frame rate;
        // with tip_speed 20 that is 2 units each frame.
        tip_text.transform.localPosition = Vector3.MoveTowards(tip_text.transform.localPosition, end_point, 0.1f * tip_speed);
        // MoveTowards does not overshoot, so the text lands exactly on end_point and this equality
        // holds on arrival.
        if (tip_text.transform.localPosition == end_point)
        {
            // Snaps back with no animation, and the following frames restart the scroll.
            tip_text.transform.localPosition = start_point;
        }
    }


	// Update is called once per frame
	void Update () {
        Trans_Tiplable();
	}
    /// <summary>
    /// 设置对应标签的提示文本信息
    /// 主界面初始化的时候也要显示此次操作中的文本
    /// </summary>
    /// <param name="i"></param>
    /// <param name="text"></param>
    public void ShowTipNew(int i, Text text)
    {
        // The array is rebuilt on every call and has 20 entries, so i must be 0 to 19 or indexing
        // throws IndexOutOfRangeException.
        string[] tip_array = { "家具长期放置在凹凸不平的地方会变形哦~","皮革表面的污渍用浸湿中性肥皂水的软布擦擦看吧~", "不要让小朋友靠近家具的玻璃和掩门玩耍，更不能攀爬家具哦！",
            "家具不喜欢生活在高温、高湿或极冷的环境里哟！", "固体蜡和喷雾蜡都是不错的选择，但两者千万不能一起用呀！","讨厌老鼠啃柜子？放点花椒试试吧！", "热汤热菜配合隔热垫，不然餐桌“脸”会吓白的哟！",
            "沙发布套用水洗？用机洗？错，干洗才是王道~", "沙发与暖气片，即使是亲密距离，也不宜少于半米哦~", "皮面沙发的皮革也是需要“呼吸”的，多多通风透气呀~",
            "木质家具表面污渍是使劲猛擦？还是用温茶水轻擦呢？", "装修气味大？绿萝吊兰齐上阵！", "用黄瓜皮或香皂擦浴室的镜子可以防水雾哦~", "一听可乐倒马桶，一小时后刷几下，冲完马桶亮晶晶~",
            "白面包片可以轻松将所有碎玻璃渣吸附起来！", "定期用热水烫床单、被罩和枕巾是消灭螨虫的好办法~", "你知道吗？长沙发与茶几之间的最佳距离是30cm", 
            "儿童床要避免棱角，要采用圆弧收边，避免宝贝磕伤", "板材不会选？E0级板材比E1级板材更环保~", "在房间内洒水的时候，不要直接对着家具喷洒哟~"};
        text.text = tip_array[i].ToString();
    }

    public void setObjFalseThread()
    {
       
    }
    /// <summary>
    /// 显示提示信息，经过指定时间后隐藏
    /// </summary>
    public IEnumerator SetObjFalse(GameObject obj, Text text, string str,float _time = 1f)
    {
        text.text = str;
        obj.SetActive(true);
        // Each call runs its own timer, so if a second message starts within the first one's time,
        // the first timer hides the panel early.
        yield return new WaitForSeconds(_time);
        obj.SetActive(false);
    }

    public void setNoteNews(bool _isvisible, string str = null)
    {
        // Shows or hides the shared panel with no timer; the default null str leaves the text
        // empty.
        Wrong_code_newsText.text = str;
        Wrong_code_news.SetActive(_isvisible);
    }

}
