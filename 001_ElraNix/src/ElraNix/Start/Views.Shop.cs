using Galbevel.Manager;
using Galbevel.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace ElraNix.Start
{
    /// <summary>
    /// The shop app: scene Loading (the scene its start script Loading lives in) with ui_root, its
    /// vertical canvas and MainUI with the menu's panels; the prefabs GalbevelUIManager loads from
    /// Prefabs/ (PathConst); and scene Ui_Start, the older start screen.
    /// </summary>
    public static partial class Views
    {
        static void RegisterShop()
        {
            SceneManager.RegisterScene("Loading", LoadingScene);
            SceneManager.RegisterScene("Ui_Start", UiStartScene);
            Resources.RegisterPrefab("Prefabs/Welcome_UI", WelcomeUI);
            Resources.RegisterPrefab("Prefabs/UserGuideUI", UserGuideUI);
            Resources.RegisterPrefab("Prefabs/update_dialog_UI", UpdateDialogUI);
            Resources.RegisterPrefab("Prefabs/ShareAppUI", () => Node("ShareAppUI", null, typeof(RectTransform), typeof(ShareAppUI)));
            Resources.RegisterPrefab("Prefabs/Message", () => Node("Message", null, typeof(RectTransform), typeof(SimpleMessage)));
        }

        /// <summary>A child of parent named after owner's field, carrying T, set into that field.</summary>
        static T Field<T>(Component owner, string field, Transform parent) where T : Component
        {
            var c = Add<T>(field, parent);
            Set(owner, field, c);
            return c;
        }

        /// <summary>A child object of parent named after owner's GameObject field, set into that field.</summary>
        static GameObject Part(Component owner, string field, Transform parent)
        {
            var go = Node(field, parent, typeof(RectTransform));
            Set(owner, field, go);
            return go;
        }

        /// <summary>An input field under parent whose text shows in its Text child, set into owner's Text field (the script reads that Text).</summary>
        static InputField Typed(Component owner, string textField, string name, Transform parent)
        {
            var field = Add<InputField>(name, parent);
            var shown = Field<Text>(owner, textField, field.transform);
            field.onValueChanged.AddListener(text => shown.text = text);
            return field;
        }

        // ---- scene Loading: the shop ----

        static void LoadingScene()
        {
            Common();
            Node("APIConnection", null).AddComponent<APIConnection>();
            var root = Node(PelteVio.PathConst.ui_root, null);
            Node(PelteVio.PathConst.ui_camera, root.transform, typeof(Camera));
            var vertical = Canvas("VerticalCanvas");
            vertical.transform.SetParent(root.transform, false);
            var horizontal = Canvas("HorizontalCanvas");
            horizontal.transform.SetParent(root.transform, false);
            horizontal.SetActive(false);

            var main = Add<MainUI>("MainUI", vertical.transform);
            var manager = main.gameObject.AddComponent<UIManager>();
            Set(manager, "m_pVerticalCanvas", vertical);
            Set(manager, "m_pHorizontalCanvas", horizontal);
            main.gameObject.AddComponent<UIBackBtnManager>();
            MainMenu(main);
            Feedback(main);
            AboutUs(main);
            CleanCache(main);
            Call(main);
            Details(main);
            AR(main);
            Catalogue(main);
            Favourites(main);
            Field<Text>(main, "Wrong_code_newsText", Part(main, "Wrong_code_news", main.transform).transform);   // the notice's text hides with it

            var loading = Add<Loading>("Loading", vertical.transform);
            var error = Part(loading, "NetErrorUI", loading.transform);
            Field<Button>(loading, "ReFreshBtn", error.transform);
            Field<Button>(loading, "MainUIbtn", error.transform);

            // the back key is read beside the canvases, so that it works in landscape too
            var escape = Add<EscapeButtonManagement>("EscapeButtonManagement", vertical.transform.parent);
            var ask = Part(escape, "masksureEscapeUI", vertical.transform);
            Field<Button>(escape, "Cancel", ask.transform);
            Field<Button>(escape, "SureEscape", ask.transform);
        }

        /// <summary>The main menu (MainMenuUI) that the version check fills with MainMenuScrollerView, and the menu's share entry.</summary>
        static void MainMenu(MainUI main)
        {
            var menu = Part(main, "Main_menu_UI", main.transform);
            var menuUI = menu.AddComponent<MainMenuUI>();
            Set(menuUI, "main_menu_ui", menu);
            Field<Text>(menuUI, "Wrong_code_newsText", Part(menuUI, "Wrong_code_news", menu.transform).transform);
            var config = Add<ConfigDropDownList>("ConfigDropDownList", main.transform);
            config.gameObject.AddComponent<Button>();
            Part(config, "obj", config.transform).AddComponent<DG.Tweening.DOTweenAnimation>();
            Field<Button>(config, "m_pShareAppBtn", config.transform);
        }

        /// <summary>The feedback form: its two fields, the note and the sent notice.</summary>
        static void Feedback(MainUI main)
        {
            var feedback = Part(main, "Feedback_UI", main.transform).AddComponent<FeedbackSubmit>();
            Set(feedback, "contactWay_Field", Typed(feedback, "contactWay_Text", "contactWay_Field", feedback.transform));
            Set(feedback, "info_Text_Field", Typed(feedback, "info_Text", "info_Text_Field", feedback.transform));
            var note = Node("noteNews", feedback.transform, typeof(RectTransform));
            Field<Text>(feedback, "noteNewsText", note.transform);
            note.SetActive(false);
            var sent = Field<Image>(feedback, "sendSuccess_Image", feedback.transform);
            Field<Text>(feedback, "sendSuccess_Image_Text", sent.transform);
            sent.gameObject.SetActive(false);
            feedback.gameObject.SetActive(false);
        }

        static void AboutUs(MainUI main)
        {
            var about = Part(main, "AboutUs_UI", main.transform).AddComponent<AboutUsUI>();
            var update = Part(about, "m_pUpdateInfoPanel", about.transform);
            Field<Text>(about, "m_pUpdateInfoTxt", update.transform);
            Field<Button>(about, "m_pUpdateButton", update.transform);
            about.gameObject.SetActive(false);
        }

        static void CleanCache(MainUI main)
        {
            var cache = Part(main, "CleanCache_UI", main.transform).AddComponent<RemoveCache>();
            Field<Text>(cache, "text1", Part(cache, "txtobj1", cache.transform).transform);
            Field<Button>(cache, "gobackbtn2", Part(cache, "goback_btn_after_clean", cache.transform).transform);
            // the menu's cache button also refreshes the size (the scene's persistent listener)
            Field<Button>(main, "goto_CleanCacheUI_btn", main.transform).onClick.AddListener(cache.gofoward);
            cache.gameObject.SetActive(false);
        }

        /// <summary>The call confirmation: CallPhoneFunction fills it for the shop's number buttons.</summary>
        static void Call(MainUI main)
        {
            var call = main.gameObject.AddComponent<CallPhoneFunction>();
            var sure = Part(main, "MakeSureCallUI", main.transform);
            Field<Text>(call, "calltext", sure.transform);
            Field<Button>(call, "callSureBtn", sure.transform);
            Field<Button>(call, "CallCancelBtn", sure.transform);
            sure.SetActive(false);
        }

        /// <summary>The product and picture detail panels; the back key asks them first (their content: the catalogue's views).</summary>
        static void Details(MainUI main)
        {
            Part(main, "Product_Detail_UI", main.transform).AddComponent<ProductDetails>();
            Part(main, "Picture_Detail_UI", main.transform).AddComponent<PictureDetails>();
        }

        // ---- prefabs of the start: welcome pages, guide, update dialog ----

        static GameObject WelcomeUI()
        {
            var welcome = Node("Welcome_UI", null, typeof(RectTransform)).AddComponent<Welcome>();
            var pivot = Field<RectTransform>(welcome, "pivot", welcome.transform);
            for (int i = 1; i <= 3; i++) Node("Page" + i, pivot, typeof(RectTransform));
            Field<RectTransform>(welcome, "point_Move", Node("Points", welcome.transform, typeof(RectTransform)).transform);
            Field<Button>(welcome, "m_EnterButton", pivot.Find("Page3"));
            return welcome.gameObject;
        }

        static GameObject UserGuideUI()
        {
            var guide = Node("UserGuideUI", null, typeof(RectTransform)).AddComponent<UserGuideUI>();
            Field<Button>(guide, "m_pFirstConfirmButton", Part(guide, "m_pFirstPageGuide", guide.transform).transform);
            Field<Button>(guide, "m_pSecondeConfirmButton", Part(guide, "m_pSecondPageGuide", guide.transform).transform);
            return guide.gameObject;
        }

        static GameObject UpdateDialogUI()
        {
            var dialog = Node("update_dialog_UI", null, typeof(RectTransform)).AddComponent<UpdateUI>();
            Field<Text>(dialog, "m_pNoticeText", dialog.transform);
            Field<Text>(dialog, "m_pCancelButtonText", Field<Button>(dialog, "m_pCancelButton", dialog.transform).transform);
            return dialog.gameObject;
        }

        // ---- scene Ui_Start: the older start screen ----

        static void UiStartScene()
        {
            Common();
            var start = Add<Ui_Start>("Ui_Start", Canvas("Canvas").transform);
            var pages = new GameObject[3];
            for (int i = 0; i < pages.Length; i++) pages[i] = Node("goBg" + i, start.transform, typeof(RectTransform));
            Set(start, "goBg", pages);
            Field<Button>(start, "feedback_Btn_Pre", start.transform).gameObject.AddComponent<DG.Tweening.DOTweenAnimation>();
            Field<Button>(start, "feedback_Btn_Back", start.transform).gameObject.AddComponent<DG.Tweening.DOTweenAnimation>();
            var box = Part(start, "feedback_Box_goBg", start.transform);
            Typed(start, "emai_Address", "emai_Address_Field", box.transform);
            Typed(start, "information", "information_Field", box.transform);
            Field<Button>(start, "submit_btn", box.transform);
            box.SetActive(false);
            var sent = Field<Image>(start, "sendSuccess_Image", start.transform);
            Field<Text>(start, "sendSuccess_Image_Text", sent.transform);
            sent.gameObject.SetActive(false);
        }
    }
}
