/*
 * Drives the player with scripted command strings and checks its log and scene dumps for the
 * shop's AR flow: placing products and pictures, the icon bar, selecting and deleting models,
 * measuring, tracking found and lost, screenshot sharing and leaving AR. Most tests build one
 * script from the helpers below, run it through Run in a fresh data folder, and cut the output
 * with Dumps so that dumps[i] holds the text of the i-th dump command. Asserts look for exact log
 * lines and for object names in those dumps, and the leading spaces of an expected line fix how
 * deep the object sits under the dumped root.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace ElraNix.Tests
{
    /// <summary>AR in the shop: products and pictures in the room, moving, measuring, tracking, screenshot and share.</summary>
    public class ARTests
    {
        /// <summary>
        /// These are hierarchy paths for click commands; a list row is addressed as "[Product]
        /// NAME" or "[Picture] NAME" under List, which is how View and ViewPicture build their
        /// paths.
        /// </summary>
        const string Menu = "ui_root/VerticalCanvas/MainUI/";
        const string List = Menu + "Main_menu_UI/MainMenuScrollerView/Container/";

        /// <summary>
        /// Each call gets its own temporary data folder, seeded with one playerprefs line, so tests
        /// do not share saved preferences; the script starts in the Loading scene behind a 2-second
        /// wait, and quit is appended, so callers supply neither.
        /// </summary>
        static string Run(string commands, string network = null)
        {
            var data = Directory.CreateTempSubdirectory("elranix").FullName;
            File.WriteAllText(Path.Combine(data, "playerprefs.txt"), "ShowWelcomeUIVersion=2.25\n");
            return AppRun.Run("wait 2\n" + commands + "quit\n", data, "Loading", network);
        }

        // a row of the menu's list, its detail, and the detail's view button (the hand-over to AR)
        static string View(string row) => $"click {List}[Product] {row}/product_icon_image_Btn\nclick {Menu}Search_Product_detail_UI/seeBtn\nwait 1\n";
        static string ViewPicture(string row) => $"click {List}[Picture] {row}/product_icon_image_Btn\nclick {Menu}Search_Picture_detail_UI/seeBtn\nwait 1\n";
        /// <summary>
        /// Opens the measure UI and reports the image target as found, so the Size commands that
        /// follow act on a tracked scene.
        /// </summary>
        const string Measure = "click goto_measureUI_btn\nwait 1\ntrack ImageTarget found\n";
        /// <summary>
        /// Values are passed as strings so that an empty field can be sent, as the measuring test
        /// does for the height.
        /// </summary>
        static string Size(string l, string w, string h) => $"type m_pLengthButton {l}\ntype m_pWidthButton {w}\ntype m_pHeightButton {h}\nclick m_pConfirmButton\n";

        // the text after each "> dump" up to the next command
        static string[] Dumps(string output) => output.Split("> dump").Skip(1).Select(s => s.Split("\n> ")[0] + "\n").ToArray();

        /// <summary>
        /// Runs two products through AR: the first fills slot 0 and leaves slot 1 empty, clicking
        /// the empty FurnitureIcon1 returns to the portrait menu (VerticalCanvas present, no
        /// measure UI), and a second view re-enters AR with the ARCamera in the dump.
        /// </summary>
        [Fact]
        public void ADetailsViewButtonGoesLandscapeWithTheProductInTheIconBarAndTheEmptySlotGoesBack()
        {
            var output = Run(View("北欧布艺三人沙发") + "dump left_funiture_icons\nclick FurnitureIcon1\ndump ui_root\n" + View("真皮转角沙发") + "dump AR\n");
            var dumps = Dumps(output);
            Assert.Contains("createModelInfo: P001\n", output);
            Assert.Contains("FurnitureIcon0 <", dumps[0]);
            Assert.DoesNotContain("FurnitureIcon1 <", dumps[0]);
            // IndexOf finds the first occurrence of each, so this passes only when the first
            // Portrait line follows the first LandscapeLeft line; the whole output is the failure
            // message.
            Assert.True(output.IndexOf("[Screen.orientation] Portrait") > output.IndexOf("[Screen.orientation] LandscapeLeft"), output);
            Assert.Contains("  VerticalCanvas\n", dumps[1]);
            Assert.DoesNotContain("Horizontal_Mesaure_UI", dumps[1]);
            Assert.Contains("createModelInfo: P003\n", output);
            Assert.Contains("  ARCamera (at ", dumps[2]);
        }

        [Fact]
        public void ModelsDownloadTheirBundleAndATapOnTheIconPlacesACopy()
        {
            // Clicking icon 0 twice after tracking must give exactly two placed copies, counted as
            // lines whose trimmed text is the full clone name.
            var output = Run(View("北欧布艺三人沙发") + "track ImageTarget found\nclick FurnitureIcon0\nclick FurnitureIcon0\ndump ModelList\n");
            // The expected line must match the game's log text character for character, url
            // included.
            Assert.Contains("finsih download bundle with bundle name sofa_01 , url:http://assets.shop-storage.example/android54/sofa_01.assetBundle", output);
            Assert.Equal(2, Dumps(output)[0].Split('\n').Count(l => l.Trim() == "sofa_01(Clone)(Clone)"));
        }

        [Fact]
        public void EachEntryRefillsTheIconBarAndOlderModelsGiveWayAfterFive()
        {
            // Five different products are viewed in turn, after two icons were used for the first,
            // and then the first product is viewed again.
            var rows = new[] { "北欧布艺三人沙发", "真皮转角沙发", "软包双人床", "北欧简约沙发", "六人餐桌" };
            var output = Run(View(rows[0]) + "track ImageTarget found\nclick FurnitureIcon0\nclick FurnitureIcon1\n"
                + string.Concat(rows.Skip(1).Select(r => View(r) + "click FurnitureIcon1\n")) + View(rows[0]) + "dump ModelList\n");
            // The removals must appear in exactly this order as consecutive lines, while P007 must
            // never be removed.
            Assert.Contains("Remove Furniture: P001\nRemove Furniture: P003\nRemove Furniture: P016\n", output);
            Assert.DoesNotContain("Remove Furniture: P007", output);
            Assert.DoesNotContain("sofa_01(Clone)(Clone)", Dumps(output)[0]);
            // Splitting on a text that occurs twice gives three pieces, so Length - 1 counts
            // occurrences: here the sofa_01 bundle must be downloaded exactly twice, once on each
            // view of the first row.
            Assert.Equal(2, output.Split("finsih download bundle with bundle name sofa_01 ").Length - 1);
        }

        [Fact]
        public void AFailedBundleRetriesWithANoticeAndAProductWithoutAModelGetsTheCubeAtItsSize()
        {
            // A local helper that searches for a word and opens the matching row from the search
            // results instead of the main list.
            static string Found(string word, string row) => $"type input_Field {word}\nclick search_Btn\nwait 1\nclick {Menu}Search_UI/productSearchUi/Container/[Product] {row}/product_icon_image_Btn\nclick {Menu}Search_Product_detail_UI/seeBtn\nwait 1\n";
            // The lamp's icon is clicked before the notice is dumped, then twice more after a
            // 2-second wait; the desk is then placed after tracking, tapped to select it, and
            // measured.
            var output = Run("click goto_searchUI_btn\n" + Found("台灯", "原木台灯") + "click FurnitureIcon0\ndump WrongCodeNotices\nwait 2\nclick FurnitureIcon0\nclick FurnitureIcon1\n"
                + Found("书桌", "升降书桌") + "track ImageTarget found\nclick FurnitureIcon0\ntap Cube(Clone)(Clone)\ndump ModelList\nclick measure_btn\ndump measure_info_interface\n");
            var dumps = Dumps(output);
            // Three download lines for the lamp bundle, one for each click on its icon, show that
            // each click after a failure tries again.
            Assert.Equal(3, output.Split("finsih download bundle with bundle name desklamp_26 ").Length - 1);
            Assert.Contains("m_pText \"数据同步错误，尝试重新载入\"", dumps[0]);
            Assert.Contains("createModelInfo: P024\n", output);
            Assert.Contains("    Cube(Clone)(Clone)", dumps[1]);
            // The placeholder cube reports the product's size, 1400 by 700 mm, in the measure
            // panel.
            Assert.Contains("size_text \"长1400×宽700 (mm)\"", dumps[2]);
        }

        /// <summary>
        /// The AR entry comes from a message sent by the web shell with two products; after
        /// tracking, the dump must hold sofa_03 alone, clicking icon 1 adds sofa_01, and back must
        /// log the shell view being shown again.
        /// </summary>
        [Fact]
        public void TheShellsArMessagePlacesTheFirstProductAnIconTapAnotherAndBackReturnsToTheWebView()
        {
            // AppRun.Run is called directly, so this script has none of Run's data folder,
            // preference line, starting scene or opening wait.
            var output = AppRun.Run("send DCloud OnReceiveMsgFromDCloud {\"type\":\"ar\",\"productlist\":[{\"unique_model_name\":\"sofa_01\",\"product_id\":\"1\"},{\"unique_model_name\":\"sofa_03\",\"product_id\":\"2\"}]}\n"
                + "wait 1\ntrack ImageTarget found\ndump ModelList\nclick FurnitureIcon1\ndump ModelList\n"
                + "wait 1\ntap sofa_03(Clone)(Clone)\ntap sofa_03(Clone)(Clone)\nswipe left 2\ndump ModelList\nclick back_btn\nwait 1\nquit\n");
            var dumps = Dumps(output);
            Assert.Contains("    sofa_03(Clone)(Clone)\n", dumps[0]);
            Assert.DoesNotContain("sofa_01(Clone)(Clone)", dumps[0]);
            Assert.Contains("    sofa_01(Clone)(Clone)\n", dumps[1]);
            Assert.Contains(" (turned 0,90,0)\n    sofa_03(Clone)(Clone)\n", dumps[2]);   // one turn per swipe, however often the model was tapped
            Assert.Contains("#### Unity:  DCloud.ShowDCloudView!!!", output);
        }

        /// <summary>
        /// A tap on a placed model shows its rotate buttons, a tap on the image target hides the
        /// rotate UI and measure button, a second tap on the model restores them, and dropping the
        /// model on recycle_btn_ui removes it from ModelList.
        /// </summary>
        [Fact]
        public void ATapSelectsAPlacedModelAndATapElsewhereLetsItGo()
        {
            var output = Run(View("北欧布艺三人沙发") + "track ImageTarget found\nclick FurnitureIcon0\ntap sofa_01(Clone)(Clone)\ndump controlRotateUi\npress leftBtn 0.5\ndrag sofa_01(Clone)(Clone) 200 100\ntap ImageTarget\ndump Horizontal_Mesaure_UI\ntap sofa_01(Clone)(Clone)\ndump Horizontal_Mesaure_UI\n"
                + "dump ModelList\ndrop sofa_01(Clone)(Clone) recycle_btn_ui\nwait 1\ndump ModelList\n");
            var dumps = Dumps(output);
            // dumps[0] is controlRotateUi itself, so its buttons sit one level deep, at two
            // spaces.
            Assert.Contains("  leftBtn\n", dumps[0]);
            Assert.Contains("  rightBtn\n", dumps[0]);
            Assert.DoesNotContain("controlRotateUi", dumps[1]);
            Assert.DoesNotContain("measure_btn", dumps[1]);
            Assert.Contains("  controlRotateUi\n", dumps[2]);
            Assert.Contains("  measure_btn\n", dumps[2]);
            Assert.Contains("sofa_01(Clone)(Clone)", dumps[3]);
            Assert.DoesNotContain("sofa_01", dumps[4]); // dropped on the delete button
        }

        [Fact]
        public void APictureHangsInItsFrameWithItsImage()
        {
            // A picture loads two images, the picture and the frame named by the list entry, and
            // is placed as a wallFrame clone with frame_go and mural_go children.
            var output = Run(ViewPicture("莫奈睡莲") + "wait 1\ntrack ImageTarget found\nclick FurnitureIcon0\ndump ModelList\n");
            Assert.Contains("icon url is :http://assets.shop-storage.example/upload/picture/PIC03.jpg\n", output);
            Assert.Contains("load success", output);
            Assert.Contains("    wallFrame(Clone)(Clone)\n      frame_go\n      mural_go\n", Dumps(output)[0]);
            Assert.Contains("icon url is :http://assets.shop-storage.example/upload/frame/F02.png\n", output);   // the frame from the list's frameList

            // The network is cut after the detail opens but before its view button, so only the AR
            // load fails and must raise the error notice.
            var failed = Run($"click {List}[Picture] 莫奈睡莲/product_icon_image_Btn\nnetwork none\nclick {Menu}Search_Picture_detail_UI/seeBtn\nwait 0.5\ndump WrongCodeNotices\n");
            Assert.Contains("m_pText \"加载出现错误！\"", failed);
        }

        /// <summary>
        /// A height of 0 is refused with the 1-999 notice; after an empty height and then a full
        /// set of sizes a Cube stands in ModelList, and dragging corner btn2 changes the size text.
        /// </summary>
        [Fact]
        public void MeasuringTakesSizesFrom1To999ShowsTheBoxAndItsSizeAndResizesByACorner()
        {
            var output = Run(Measure + Size("120", "80", "0") + "dump WrongCodeNotices\n" + Size("120", "80", "") + Size("120", "80", "50") + "dump ModelList\nclick measure_btn\ndump measure_info_interface\ndrag btn2 300 200\ndump measure_info_interface\n");
            var dumps = Dumps(output);
            Assert.Contains("m_pText \"请输入1-999的数字\"", dumps[0]);
            Assert.Contains("      Cube (at ", dumps[1]);   // also after an empty field cleared the sizes
            // The typed 120 and 80 come back as 1200 and 800 mm, ten times the input.
            Assert.Contains("size_text \"长1200×宽800 (mm)\"", dumps[2]);
            Assert.DoesNotContain("长1200×宽800", dumps[3]);
            // After the corner drag the text must still begin with the length label but no longer
            // read 1200 by 800.
            Assert.Contains("size_text \"长", dumps[3]);
        }

        [Fact]
        public void TrackingFoundShowsTheModelsAndHidesTheFocusMaskAndLostDoesTheReverse()
        {
            // Before tracking the loading mask and focus mask are shown; found must remove the
            // loading mask, hide the focus mask and show ModelList, and lost must bring the focus
            // mask back and hide ModelList.
            var output = Run(View("北欧布艺三人沙发") + "dump Horizontal_Mesaure_UI\nwait 2\ntrack ImageTarget found\ndump\ntrack ImageTarget lost\ndump\n");
            var dumps = Dumps(output);
            Assert.Contains("ARLoadingMask", dumps[0]);
            Assert.Contains("Model_foucus_Mask", dumps[0]);
            Assert.Contains("#### receive info ,destroy gameobject: ARLoadingMask", output);
            Assert.DoesNotContain("Model_foucus_Mask", dumps[1]);
            Assert.Contains("ModelList", dumps[1]);
            Assert.Contains("Model_foucus_Mask", dumps[2]);
            Assert.DoesNotContain("ModelList", dumps[2]);
        }

        [Fact]
        public void AScreenshotIsSavedAndSharedToEachPlatformAndCancelCloses()
        {
            // A screenshot is taken in measure mode and shared to four platforms in turn before
            // Cancel closes the share panel.
            var output = Run(Measure + "click Camera_btn\nwait 1\nclick QQbtn\nclick WeChatSessionBtn\nclick WechatTimelineBtn\nclick SinaBlogBtn\nclick Cancel\ndump ui_root/HorizontalCanvas\n");
            Assert.Contains("File Exist local: ", output);
            foreach (var platform in new[] { "QQ", "WeChat", "WeChatMoments", "SinaWeibo" })
                Assert.Matches("ShareSDK share to " + platform + ": .*image=/.*/persistent/RalvoVik.png", output);
            // Exactly four results are logged, one per platform button.
            Assert.Equal(4, output.Split("share result :").Length - 1);
            Assert.DoesNotContain("ShareImageUI2", Dumps(output)[0]);
        }

        [Fact]
        public void AFailedShareShowsItsMessage()
        {
            // The network is off from the start, so the QQ share must fail and log error code -1
            // with its message.
            var output = Run(Measure + "click Camera_btn\nwait 1\nclick QQbtn\ndump Message\n", network: "none");
            Assert.Contains("fail! error code = -1; error msg = 网络连接失败", output);
        }

        [Fact]
        public void BackLeavesArForTheStartScene()
        {
            // Expects the escape key to close the measure result and go back to the start scene.
            var output = Run(View("北欧布艺三人沙发") + "key escape\nwait 1\n");   // the back key, as back_btn
            Assert.Contains("### GoBack!!!", output);
            // The three log lines must appear consecutively and in this order.
            Assert.Contains("escapeOperation in escapeButtonManagement!!!\nModelInfo5.showMeasureResult\n### GoBack!!!", output);
            Assert.Contains("### ###   unity SuperTool  _init", output);
            Assert.Contains("[Screen.orientation] Portrait", output.Substring(output.IndexOf("### GoBack!!!")));   // start opens in portrait
        }
    }
}
