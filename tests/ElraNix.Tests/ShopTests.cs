/*
 * Tests the store app that starts in the Loading scene: version check, welcome pages and guide,
 * menu panels, back key, feedback, about, sharing, store calls, cache cleaning and the older
 * Ui_Start scene. Run adds a leading wait and a closing quit. When it is given no data folder, Run
 * uses Seen(), a new folder marked as having shown the welcome pages for 2.25, so the start goes
 * straight to the version check. ServerData and Published write an edited copy of the stub server
 * data to a temp file, so a test can publish a newer version. Assertions read dumped UI trees, log
 * lines and AppRun.ServerLog.
 */
using System.IO;
using System.Text.Json.Nodes;
using Xunit;

namespace ElraNix.Tests
{
    public class ShopTests
    {
        const string Menu = "ui_root/VerticalCanvas/MainUI";

        /// <summary>A data folder where the welcome pages were seen for this version, so the start goes to the version check.</summary>
        static string Seen()
        {
            var data = Directory.CreateTempSubdirectory("elranix").FullName;
            // 2.25 is the version the About panel shows, so the welcome pages count as seen.
            File.WriteAllText(Path.Combine(data, "playerprefs.txt"), "ShowWelcomeUIVersion=2.25\n");
            return data;
        }

        /// <summary>
        /// Each call without a data folder gets a new one from Seen.
        /// </summary>
        static string Run(string commands, string data = null, string network = null, string serverData = null) =>
            AppRun.Run("wait 1\n" + commands + "quit\n", data ?? Seen(), "Loading", network, serverData);

        /// <summary>The server's data, changed by edit, in a file of its own.</summary>
        static string ServerData(System.Action<JsonNode> edit)
        {
            // Walks up from the test assembly's folder until a parent holds ElraNix.sln; if none
            // does, GetDirectoryName returns null at the root and Path.Combine throws.
            var root = Path.GetDirectoryName(typeof(ShopTests).Assembly.Location);
            while (!File.Exists(Path.Combine(root, "ElraNix.sln"))) root = Path.GetDirectoryName(root);
            var json = JsonNode.Parse(File.ReadAllText(Path.Combine(root, "stubs/Server/data.json")));
            edit(json);
            var path = Path.Combine(Directory.CreateTempSubdirectory("elranix").FullName, "data.json");
            File.WriteAllText(path, json.ToJsonString());
            return path;
        }

        /// <summary>The server's data with a newer version published.</summary>
        static string Published(string number) => ServerData(json => json["versions"].AsArray().Add(new JsonObject
        {
            ["id"] = number, ["name"] = "V" + number, ["number"] = number, ["content"] = "新版", ["url"] = "http://www.homedecor-app.example/download/app-" + number + ".apk", ["time"] = "2019-01-01"
        }));

        [Fact]
        public void VersionCheckLoadsTheMenuOrAsksToUpdate()
        {
            // With the stub data unchanged, the check finds no newer version and loads the menu.
            Assert.Contains("  MainMenuScrollerView\n", Run($"dump {Menu}/Main_menu_UI\n"));

            // With 2.3 published, the dialog's cancel button quits the app.
            var forced = Run("dump update_dialog_UI\nclick m_pCancelButton\n", serverData: Published("2.3"));
            Assert.Contains("m_pNoticeText \"检测到新版本V 2.3，是否立即更新\"", forced);
            Assert.Contains("m_pCancelButtonText \"退出\"", forced);
            Assert.Contains("> click m_pCancelButton\n[Application.Quit]", forced);

            // The same folder is used for both runs, so whatever the first cancel stores is there
            // for the second.
            var data = Seen();
            var optional = Published("2.28");
            // With 2.28 published, cancel closes the dialog and the menu loads.
            var first = Run($"dump update_dialog_UI\nclick m_pCancelButton\ndump {Menu}/Main_menu_UI\n", data, serverData: optional);
            Assert.Contains("m_pCancelButtonText \"取消\"", first);
            Assert.Contains("  MainMenuScrollerView\n", first);
            // The second run with 2.28 does not ask again.
            var again = Run($"dump {Menu}/Main_menu_UI\n", data, serverData: optional);
            Assert.DoesNotContain("update_dialog_UI", again);
            Assert.Contains("  MainMenuScrollerView\n", again);
        }

        [Fact]
        public void NoAnswerShowsTheNetworkErrorWhoseRetryChecksAgain()
        {
            var output = Run("dump Loading\nclick ReFreshBtn\nwait 1\n", network: "none");
            Assert.Contains("Loading\n  NetErrorUI\n    ReFreshBtn", output);
            // Two requests, the first start and the retry, make three parts.
            Assert.Equal(3, output.Split("GetAppUpdateUrl").Length);
            Assert.DoesNotContain("MainMenuScrollerView", output);
        }

        [Fact]
        public void WelcomePagesTurnPastTheThresholdThenTheGuideAndTheCheck()
        {
            var data = Directory.CreateTempSubdirectory("elranix").FullName;
            // A 150-pixel drag, then two 300-pixel drags, with a dump after each of the last two;
            // then enter and both guide pages.
            var output = Run("drag Welcome_UI -150 0\nwait 1\ndrag Welcome_UI -300 0\nwait 1\ndump Welcome_UI\ndrag Welcome_UI -300 0\nwait 1\ndump Welcome_UI\n"
                + "click m_EnterButton\nwait 1\ndump UserGuideUI\nclick m_pFirstConfirmButton\ndump UserGuideUI\nclick m_pSecondeConfirmButton\nwait 1\n", data);
            Assert.Contains("  Points\n    point_Move\n> drag Welcome_UI -300 0", output); // page 2 of 3: the short drag snapped back
            Assert.Contains("      m_EnterButton\n> click m_EnterButton", output);     // last page: the dots hide
            Assert.Contains("UserGuideUI\n  m_pFirstPageGuide\n", output);
            Assert.Contains("UserGuideUI\n  m_pSecondPageGuide\n", output);
            // After the guide, the version check runs.
            Assert.Contains("already the newest version", output);
            // A new run on the same folder skips the welcome pages.
            Assert.DoesNotContain("Welcome_UI", Run("dump\n", data));
        }

        [Fact]
        public void MenuButtonsOpenTheirPanelsBackClosesHomeReturns()
        {
            // Dumps: [1] feedback then about, [2] after gobackBtn, [3] after backBtn, [4] after
            // feedback then the main menu button.
            var output = Run($"click goto_feedbackUI_btn\nclick goto_AboutUsUI_btn\ndump {Menu}\nclick gobackBtn\nwait 1\ndump {Menu}\nclick backBtn\nwait 1\ndump {Menu}\n"
                + $"click goto_feedbackUI_btn\nclick goto_mainmenuUI_btn\nwait 1\ndump {Menu}\n");
            var dumps = output.Split("> dump ");
            // About covers feedback: its contact field is not listed.
            Assert.Contains("  AboutUs_UI\n", dumps[1]);
            Assert.DoesNotContain("  Feedback_UI\n    contactWay_Field", dumps[1]);
            // gobackBtn closes about and shows feedback again.
            Assert.Contains("  Feedback_UI\n    contactWay_Field", dumps[2]);
            Assert.DoesNotContain("  AboutUs_UI\n", dumps[2]);
            // backBtn closes feedback as well.
            Assert.DoesNotContain("contactWay_Field", dumps[3]);
            Assert.DoesNotContain("contactWay_Field", dumps[4]);
            Assert.Contains("  Main_menu_UI\n", dumps[4]);
        }

        [Fact]
        public void BackKeyClosesTheTopThenAsksToQuit()
        {
            // Escape closes feedback; the next escape shows the quit dialog; Cancel closes it, and
            // a further escape with SureEscape quits.
            var output = Run($"click goto_feedbackUI_btn\nkey escape\nwait 1\ndump {Menu}\nkey escape\ndump masksureEscapeUI\nclick Cancel\nkey escape\nclick SureEscape\n");
            Assert.DoesNotContain("contactWay_Field", output.Split("> dump ")[1]);
            Assert.Contains("masksureEscapeUI\n  Cancel\n  SureEscape\n", output);
            Assert.Contains("> click SureEscape\n[Application.Quit]", output);
        }

        /// <summary>
        /// Submits, dumps the notice and waits 1.5 s before the next step.
        /// </summary>
        const string Note = "click submitBtn\ndump noteNews\nwait 1.5\n";

        [Fact]
        public void FeedbackChecksItsFieldsAndSendsOnce()
        {
            // Contact only, then text with an empty contact, then 12345, then a valid mobile;
            // after the success a second full submit is made.
            var output = Run("click goto_feedbackUI_btn\ntype contactWay_Field a@b.com\n" + Note + "type info_Text_Field 很好用\ntype contactWay_Field\n" + Note
                + "type contactWay_Field 12345\n" + Note + "type contactWay_Field 13800138000\nclick submitBtn\nwait 1\ndump sendSuccess_Image\nwait 3\n"
                + "type info_Text_Field 很好用\ntype contactWay_Field user@example.com\nclick submitBtn\nwait 1\n");
            Assert.Contains("noteNewsText \"您输入的内容为空\"", output);
            Assert.Contains("noteNewsText \"请输入您的联系方式\"", output);
            Assert.Contains("noteNewsText \"联系方式格式不正确\"", output);
            Assert.Contains("sendSuccess_Image_Text \"发送成功\"", output);
            // The send log appears once, so the submit after the success sent nothing.
            Assert.Single(System.Text.RegularExpressions.Regex.Matches(output, "send info!!feed back"));
            // A mobile contact is sent with type=mobile.
            Assert.Contains("type=mobile contact=13800138000 device=", AppRun.ServerLog);
        }

        [Fact]
        public void FeedbackContactMustBeAnEmailOrAMobileNumber()
        {
            var output = Run("click goto_feedbackUI_btn\ntype info_Text_Field 联系方式\ntype contactWay_Field 12812345678\n" + Note + "type contactWay_Field user@example\n" + Note
                + "type contactWay_Field 1591234567\n" + Note + "type contactWay_Field a.b@shop.example.com\nclick submitBtn\nwait 1\n");
            // The first three contacts are rejected: three matches make four parts.
            Assert.Equal(4, output.Split("noteNewsText \"联系方式格式不正确\"").Length);
            // An address with a dotted domain is sent as an email.
            Assert.Contains("type=email contact=a.b@shop.example.com device=", AppRun.ServerLog);
        }

        [Fact]
        public void FeedbackThatFailsShowsItAndMaySendAgain()
        {
            // Offline: submits, dumps the result, then submits again.
            var output = Run("click MainUIbtn\nclick goto_feedbackUI_btn\ntype info_Text_Field 离线反馈\ntype contactWay_Field 13900000000\nclick submitBtn\nwait 1\ndump sendSuccess_Image\nwait 3\nclick submitBtn\nwait 1\n", network: "none");
            Assert.Contains("sendSuccess_Image_Text \"发送失败\"", output);
            // Two failed sends make three parts.
            Assert.Equal(3, output.Split("send info!!feed back\n").Length);
        }

        [Fact]
        public void AboutShowsTheVersionAndTheNewOneWithItsLink()
        {
            Assert.Contains("AboutUs_UI\n  gobackBtn\n  versionTxt \"2.25 正式版\"", Run("click goto_AboutUsUI_btn\ndump AboutUs_UI\n"));
            // Cancels the update dialog for 2.27 first, then opens About and taps update.
            var output = Run("click m_pCancelButton\nclick goto_AboutUsUI_btn\ndump AboutUs_UI\nclick m_pUpdateButton\n", serverData: Published("2.27"));
            Assert.Contains("m_pUpdateInfoTxt \"检测到新版本 V2.27\"", output);
            Assert.Contains("[Application.OpenURL] http://www.homedecor-app.example/download/app-2.27.apk", output);
        }

        [Fact]
        public void ShareSendsToEachPlatformAndBackCloses()
        {
            var output = Run("click m_pShareAppBtn\nclick m_pQQShareBtn\nclick m_pWeixinShareBtn\nclick m_pWeixinCircleBtn\nclick m_pBackBtn\nwait 1\ndump ShareAppUI\n"
                + "click m_pShareAppBtn\nkey escape\nwait 1\ndump ShareAppUI\n");
            Assert.Contains("ShareSDK share to QQ: content=首款植入AR技术", output);
            Assert.Contains("ShareSDK share to WeChat: content=", output);
            Assert.Contains("ShareSDK share to WeChatMoments: image=", output);
            // One share result for each of the three platforms.
            Assert.Equal(3, output.Split("share result :").Length - 1);
            // Two "no object" messages, after the back button and after escape.
            Assert.Equal(3, output.Split("! no object ShareAppUI").Length);
        }

        [Fact]
        public void FailedShareShowsItsMessageInThePanel()
        {
            var output = Run("click MainUIbtn\nclick m_pShareAppBtn\nclick m_pWeixinShareBtn\ndump ShareAppUI\n", network: "none");
            Assert.Contains("  WrongCodeNotices\n    m_pText \"网络连接失败\"", output);
        }

        [Fact]
        public void CallShowsTheNumberAndDialsItOnce()
        {
            const string Cell = "ui_root/VerticalCanvas/MainUI/Search_UI/storeSearchUi/Container/CellStoreSearch(Clone)/";
            // 北岸家具 first, without a landline and with a short mobile number; its cell is then reused for 木言家居 and back
            var noMobile = ServerData(json => { json["sellers"][0]["mobile"] = null; json["sellers"][1]["phone"] = null; json["sellers"][1]["mobile"] = "13900"; });
            var output = Run($"click goto_searchUI_btn\nclick storeBtn\ntype input_Field 北岸\nclick search_Btn\nwait 2\ndump {Cell.TrimEnd('/')}\n"
                + $"type input_Field 家居\nclick search_Btn\nwait 2\nclick {Cell}store_phone_btn\ndump MakeSureCallUI\nclick CallCancelBtn\n"
                + $"click {Cell}store_phone_btn\nclick callSureBtn\ndump {Cell.TrimEnd('/')}\ntype input_Field 北岸\nclick search_Btn\nwait 2\ndump {Cell.TrimEnd('/')}\n", serverData: noMobile);
            // The five-digit mobile is shown as 139-00, with no phone button.
            Assert.Contains("store_mobile \"139-00\"", output.Split("> dump ")[1]);
            Assert.DoesNotContain("  store_phone_btn", output.Split("> dump ")[1]);
            Assert.Contains("calltext \"0571-88000101\"", output);
            // The tel link is opened once: the first tap was cancelled, the second confirmed.
            Assert.Single(System.Text.RegularExpressions.Regex.Matches(output, @"\[Application.OpenURL\] tel://0571-88000101"));
            // The cell reused after the call shows its phone button and no mobile button; a new
            // search for 北岸 shows the mobile button again.
            Assert.Contains("store_phone_btn\n", output.Split("> dump ")[3]);   // shown again for the reused cell
            Assert.DoesNotContain("store_mobile_btn", output.Split("> dump ")[3]);
            Assert.Contains("store_mobile_btn\n", output.Split("> dump ")[4]);
        }

        [Fact]
        public void CleanCacheShowsTheSizeAndClearsIt()
        {
            var data = Seen();
            Directory.CreateDirectory(Path.Combine(data, "cache/UnityCache"));
            // 2,500,000 bytes show as 2.50M, so M here is 1,000,000 bytes.
            File.WriteAllBytes(Path.Combine(data, "cache/UnityCache/bundle_0"), new byte[2500000]);
            var output = Run("click goto_CleanCacheUI_btn\ndump CleanCache_UI\nclick cleanBtn\nclick gobackbtn2\nwait 1\nclick goto_CleanCacheUI_btn\ndump CleanCache_UI\n", data);
            Assert.Contains("<color=#FF886D>2.50</color>M", output);
            // After cleanBtn the size reads 0.00.
            Assert.Contains("<color=#FF886D>0.00</color>M", output);
        }

        [Fact]
        public void OlderStartScreenPagesStopAtTheEndsAndItsFeedbackPosts()
        {
            // Runs the Ui_Start scene directly, with no leading wait or Seen folder. Swipes stop
            // at goBg0 going right and at goBg2 going left, then go back one to goBg1. Feedback is
            // tried with a bad address, then a good one.
            var output = AppRun.Run("swipe right\ndump Canvas/Ui_Start/goBg0\nswipe left\nswipe left\nswipe left\ndump Canvas/Ui_Start/goBg2\nswipe right\ndump Canvas/Ui_Start/goBg1\n"
                + "click feedback_Btn_Pre\ntype emai_Address_Field not-an-email\ntype information_Field 旧版反馈\nclick submit_btn\ntype emai_Address_Field old@example.com\nclick submit_btn\nwait 1\ndump sendSuccess_Image\nquit\n", scene: "Ui_Start");
            Assert.Contains("> dump Canvas/Ui_Start/goBg0\ngoBg0\n", output);
            Assert.Contains("> dump Canvas/Ui_Start/goBg2\ngoBg2\n", output);
            Assert.Contains("> dump Canvas/Ui_Start/goBg1\ngoBg1\n", output);
            Assert.Contains("邮箱错误", output);
            Assert.Contains("sendSuccess_Image_Text \"发送正确\"", output);
            // The posted feedback carries the second address and the text.
            Assert.Contains("contact=old@example.com device=: 旧版反馈", AppRun.ServerLog);
        }
    }
}
