/*
 * End-to-end tests for the house screens, each driving the app through AppRun with a text script
 * of commands (click, type, press, drag, wait, network, send, key, dump) and then asserting on the
 * console output it returns. Run puts the Login steps in front of every script and quit at its
 * end, and starts in the ReLogin scene. Dump cuts one printed tree out of that output, and Rows
 * reads the house name from each room text in it, so lists can be compared in order. Tests that
 * delete from the user's lists pass Own, a copy of the server data. Tests that check downloads,
 * history or settings across two runs pass the same fresh temp data folder to both runs.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Xunit;

namespace ElraNix.Tests
{
    /// <summary>The house screens under UIMainSwitch in scene start.</summary>
    public class HouseScreensTests
    {
        /// <summary>
        /// M is MS with a trailing slash, so a screen name can be appended, as in M +
        /// "HistoryRecord". The tests show that a click on Hot downloads house_1001, the A1 row.
        /// </summary>
        const string MS = "Canvas/UIMainSwitch", M = MS + "/", Grid = M + "Main/m_pViewGrid", Hot = Grid + "/UIHouseHot_Button(Clone)/Click_House_Button";
        /// <summary>
        /// Row ends in a slash so that a button name can follow it, as in Row +
        /// "Click_Panorama_Button".
        /// </summary>
        const string H = M + "HistoryRecord", Row = H + "/m_pViewGrid/UIHouseRecord_Button(Clone)/";
        /// <summary>
        /// Logs in before every script; its wait of one second runs before the script's own
        /// commands.
        /// </summary>
        const string Login = "type m_pUserName 13800138000\ntype m_pUserPassWorld test1234\nclick Click_Login_Button\nwait 1\n";
        // DCloud pauses Unity at the first start of scene start (its web view is in front); the next start resumes it, so timed steps run
        const string Resume = "scene start\nwait 2\n";
        /// <summary>
        /// The scanned text goes after the trailing space, so Scan + text hands that text to
        /// QRScanFinished on the ScanCode object.
        /// </summary>
        const string Scan = "send ScanCode QRScanFinished ";

        /// <summary>A server of its own for the tests that change the user's lists (a copy of the server's data, changed by change).</summary>
        static string ServerData(Action<JsonNode> change = null)
        {
            // Reads the stub data from the repository root that AppRun gives.
            var data = JsonNode.Parse(File.ReadAllText(Path.Combine(AppRun.Root, "stubs/Server/data.json")));
            // A null change leaves the copy as it was, which is how Own is built.
            change?.Invoke(data);
            // Each call writes to a new temp folder, so edits made for one test never reach
            // another test's file.
            var path = Path.Combine(Directory.CreateTempSubdirectory("elranix").FullName, "data.json");
            File.WriteAllText(path, data.ToJsonString());
            return path;
        }
        /// <summary>
        /// Static, so it is built once for the class; both list tests that delete items get this
        /// same file.
        /// </summary>
        static readonly string Own = ServerData();

        /// <summary>
        /// AppRun.Run takes its arguments in a different order (commands, data, scene, network,
        /// server data) from this wrapper.
        /// </summary>
        static string Run(string commands, string data = null, string serverData = null, string network = null) =>
            AppRun.Run(Login + commands + "quit\n", data, "ReLogin", network, serverData);

        /// <summary>
        /// Takes the text after the first echo of "dump path" up to the next prompt: for "&gt; dump
        /// X\nX\n  a\n&gt; quit" it gives "X\n  a". Only the first dump of that path is returned,
        /// so tests with several dumps split the output themselves.
        /// </summary>
        static string Dump(string output, string path) => output.Split("> dump " + path + "\n")[1].Split("\n> ")[0];
        /// <summary>
        /// Substring(18) drops the 16 characters of m_pRoomInfo_Text plus the space and opening
        /// quote. Because the room text holds a line break, splitting on '\n' leaves only the name:
        /// "B2户型\n\r120平" yields B2户型.
        /// </summary>
        static string[] Rows(string dump) => dump.Split('\n').Where(l => l.Contains("m_pRoomInfo_Text")).Select(l => l.Trim().Substring(18)).ToArray();
        /// <summary>
        /// Lists every file, at any depth, under the downloaded-asset cache of the data folder;
        /// Directory.GetFiles throws if that folder was never created.
        /// </summary>
        static string[] Files(string data) => Directory.GetFiles(Path.Combine(data, "persistent/Cache/GalbevelAsset"), "*", SearchOption.AllDirectories);

        [Fact]
        public void HotHousesListEachHouseWithNameAreaAndPicture()
        {
            var grid = Dump(Run("dump " + Grid + "\n"), Grid);
            // Six rows, in the order the grid shows them.
            Assert.Equal(new[] { "A1户型", "B2户型", "C1户型", "D3户型", "E5户型", "F2户型" }, Rows(grid));
            // The room text carries the name and the area on two lines joined by "\n\r".
            Assert.Contains("m_pRoomInfo_Text \"B2户型\n\r120平\"", grid);
            // Splitting on a marker gives one more part than it has matches, so Length - 1 counts
            // the filled images.
            Assert.Equal(6, grid.Split("m_pRoom_Image <>").Length - 1); // each picture loaded
        }

        [Fact]
        public void OpeningAHotHouseHandsItToTheDownloadAndKeepsItInTheHistory()
        {
            // Kept for both runs, so the bundle and the browse table written by the first run are
            // still there in the second.
            var data = Directory.CreateTempSubdirectory("elranix").FullName;
            // a tap with no connection gets no reply: the loading dialog goes, and a tap back online opens the house
            var output = Run(Resume + $"network none\nclick {Hot}\nwait 1\ndump Loading_Canvas(Clone)\nnetwork wifi\nclick {Hot}\nwait 0.5\ndump Loading_Canvas(Clone)\nwait 3\n", data);
            // Dump returns the first dump, the one taken offline, which shows no progress element.
            Assert.DoesNotContain("m_pProgress", Dump(output, "Loading_Canvas(Clone)"));
            // Part [2] follows the second dump echo; starting with the canvas name means the
            // dialog was up half a second after the online tap.
            Assert.StartsWith("Loading_Canvas(Clone)\n", output.Split("> dump Loading_Canvas(Clone)\n")[2]);
            Assert.Contains(Files(data), f => f.EndsWith("house_1001.assetBundle"));
            // The browse table of the first run, one JSON object per opened house.
            var browse = Path.Combine(data, "persistent/Cache/DB/db1.HouseBrowseTable.json");
            var rows = JsonNode.Parse(File.ReadAllText(browse));
            // Puts a fixed past time, written as yyyyMMddHHmmss digits, on the only row, so the
            // history must group it under that day.
            rows[0]["browseTime"] = 20180101120000;
            File.WriteAllText(browse, rows.ToJsonString());
            // reopened from its row (panorama, then a switch to the effect pictures): under today, its favourite left as it was
            const string History = "click Click_More\nclick Click_History\nwait 1\ndump " + H + "\n";
            // Same data folder, so the history and the cached bundle from the first run are used.
            output = Run(Resume + History + $"click {Row}Click_Panorama_Button\nwait 4\nclick Canvas/UIPanorama/Click_Effect_Button\nclick Canvas/UIEffect/Click_Back_Button\nwait 1\n" + History, data);
            // Part [1] holds the dump before the house is reopened and part [2] the dump after it.
            var dumps = output.Split("> dump " + H + "\n");
            Assert.Equal(new[] { "A1户型" }, Rows(dumps[1]));
            // The rewritten time is shown as that day.
            Assert.Contains("m_pDate \"2018年01月01日\"", dumps[1]);
            // Reopening moves the row to the day the test runs.
            Assert.Contains($"m_pDate \"{DateTime.Now:yyyy年MM月dd日}\"", dumps[2]);
            // No request with a collection path was sent, so opening from the history never
            // touched the favourite.
            Assert.DoesNotContain("collection/collect_", output);
        }

        [Fact]
        public void CollectionListsBothTabsAndRemovesAnItem()
        {
            const string C = M + "MyCollection/";
            // Dumps the first tab, switches to Click_House, then to Click_ExHouse. It tries a
            // delete while offline and dumps the dialog, then deletes again once back on wifi.
            var output = Run($"click Click_More\nclick Click_MyColl\nwait 1\ndump {C}m_pViewGrid\nclick {C}Click_House\nwait 1\ndump {C}m_pViewGrid\n"
                + $"click {C}Click_ExHouse\nwait 1\nnetwork none\nclick {C}m_pViewGrid/UIHouseBaseData(Clone)/Click_Delete_Button\nwait 1\ndump Delete_Canvas(Clone)\nnetwork wifi\n"
                + $"click {C}m_pViewGrid/UIHouseBaseData(Clone)/Click_Delete_Button\nwait 1\ndump {C}m_pViewGrid\n", serverData: Own);
            Assert.Contains("> dump Delete_Canvas(Clone)\n> ", output); // a failed removal hides its dialog
            // Skip(1) drops the text before the first grid dump; each part runs to the next grid
            // dump, so any room text printed in between also counts.
            var grids = output.Split("> dump " + C + "m_pViewGrid\n").Skip(1).Select(Rows).ToArray();
            Assert.Equal(new[] { "A1户型", "B2户型" }, grids[0]);
            // The Click_House tab lists only D3.
            Assert.Equal(new[] { "D3户型" }, grids[1]);
            // After the online delete on the Click_ExHouse tab only B2 is left; the offline
            // attempt removed nothing.
            Assert.Equal(new[] { "B2户型" }, grids[2]);
        }

        [Fact]
        public void DocumentsListBothTabsAndDeleteThroughTheTabsDelete()
        {
            // Delete already holds its wait, so "click {Delete}" both taps and waits a second.
            const string D = M + "MyDocument/", Delete = D + "m_pViewGrid/UIHouseBaseData(Clone)/Click_Delete_Button\nwait 1\n";
            // First tab: dump, offline delete, online delete, dump. Then Click_Design tab: dump,
            // delete, dump.
            var output = Run($"click Click_More\nclick Click_MyDoc\nwait 1\ndump {D}m_pViewGrid\nnetwork none\nclick {Delete}dump Delete_Canvas(Clone)\nnetwork wifi\nclick {Delete}dump {D}m_pViewGrid\n"
                + $"click {D}Click_Design\nwait 1\ndump {D}m_pViewGrid\nclick {Delete}dump {D}m_pViewGrid\n", serverData: Own);
            var grids = output.Split("> dump " + D + "m_pViewGrid\n").Skip(1).Select(Rows).ToArray();
            Assert.Contains("> dump Delete_Canvas(Clone)\n> ", output); // a failed delete hides its dialog
            Assert.Equal(new[] { "A1户型", "C1户型", "F2户型" }, grids[0]);
            // The online delete on the first tab removed its first row, A1.
            Assert.Equal(new[] { "C1户型", "F2户型" }, grids[1]);
            // The Click_Design tab lists a design name before B2.
            Assert.Equal(new[] { "我的设计-小书房", "B2户型" }, grids[2]);
            // The tab's delete removed its first row here too.
            Assert.Equal(new[] { "B2户型" }, grids[3]);
        }

        [Fact]
        public void HistoryListsOpenedHousesNewestFirstAndDeletesOneOrTheTicked()
        {
            // Gives the opened house three seconds to load, then starts scene start again so the
            // script goes on from the main screen.
            var back = "wait 3\n" + Resume;
            // Opens hot house A1 and then scans house 1002 (B2), so the history holds two houses,
            // B2 opened last.
            var output = Run(Resume + $"click {Hot}\n{back}click Click_ScanCode\n{Scan}http://house.example/saoma.html?id=1002#house\n{back}"
                + $"click Click_More\nclick Click_History\ndump {H}\nclick {Row}Click_MainHouse_Button\npress {Row}Click_MainHouse_Button 1.5\ndump {H}\nclick {H}/m_pSelectObj/Click_All_Button\ndump {H}\n"
                + $"click {H}/m_pSelectObj/Click_Cancel_Button\ndump {H}\npress {Row}Click_MainHouse_Button 1.5\nclick {H}/m_pSelectObj/Click_Delete_Button\nwait 0.5\ndump {H}\nclick {Row}Click_Delete_Button\nwait 0.5\ndump {H}\n");
            var dumps = output.Split("> dump " + H + "\n").Skip(1).ToArray();
            // The list starts with a day group whose header is a date in the 年月日 form.
            Assert.Matches(@"^HistoryRecord\n  Click_Back\n  m_pMoreObj\n    Click_More\n  m_pViewGrid\n    UIHistoryRecordDay\(Clone\)\n      m_pDate ""\d{4}年\d\d月\d\d日""\n", dumps[0]);
            // Newest first: B2, opened last, is listed above A1.
            Assert.Equal(new[] { "B2户型", "A1户型" }, Rows(dumps[0]));
            Assert.Contains("  m_pSelectObj\n", dumps[1]); // the long press: selection, the pressed row ticked
            // The pressed first row (B2) is ticked and A1 is not; [^"]* keeps each toggle matched
            // to its own row's text.
            Assert.Matches(@"m_pToggle \[x\]\n[^""]*""B2户型[\s\S]*m_pToggle \[ \]\n[^""]*""A1户型", dumps[1]);
            // Select all ticks both rows.
            Assert.Equal(2, dumps[2].Split("m_pToggle [x]").Length - 1);
            // Cancel brings back the more button and removes every toggle.
            Assert.Contains("  m_pMoreObj\n", dumps[3]);
            Assert.DoesNotContain("m_pToggle", dumps[3]);
            Assert.Equal(new[] { "A1户型" }, Rows(dumps[4])); // only the ticked B2 deleted
            // The last row's own delete button leaves no record rows.
            Assert.DoesNotContain("UIHouseRecord_Button", dumps[5]);
        }

        [Fact]
        public void SettingsKeepTheWifiChoiceAndEachClearAsksThenEmpties()
        {
            var data = Directory.CreateTempSubdirectory("elranix").FullName;
            // Three files of 3, 2 and 1 MB; mb << 20 is mb × 1048576, so 3 gives 3145728 bytes.
            foreach (var (file, mb) in new[] { ("cache/UnityCache/b/bundle", 3), ("persistent/Cache/houseData/1001/e.jpg", 2), ("persistent/Cache/GalbevelAsset/model/m.assetBundle", 1) })
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(data, file)));
                File.WriteAllBytes(Path.Combine(data, file), new byte[mb << 20]);
            }
            const string S = M + "Set";
            // Opens settings, switches wifi-only, opens clear (2) and cancels, clears (2), then
            // opens clear (3) and confirms.
            var output = Run($"click Click_More\nclick Click_Set\ndump {S}\nclick Click_OnlyWifiDown\nclick Click_ClearButton(2)\ndump m_pClearCaChe\nclick Click_ClearCache_Cancel\ndump {S}\n"
                + "click Click_ClearButton(2)\nclick Click_ClearCache_Sure\nclick Click_ClearButton(3)\ndump m_pClearCaChe\nclick Click_ClearCache_Sure\n", data);
            // The first settings dump, before the switch, shows the close button and 3MB for both
            // sizes.
            Assert.Contains("m_pOnlyWifiCloseButton\n  m_pCaCheSize \"3MB\"\n  m_pDownFileText \"3MB\"", Dump(output, S));
            // The clear (2) dialog quotes the cache size.
            Assert.Contains("m_pClearCaCheText \"已有3MB缓存,确定清除缓存吗？\"", output);
            // The clear (3) dialog warns that every file must be downloaded again.
            Assert.Contains("m_pClearCaCheText \"清空下载后，所有文件都需要重新下载\"", output);
            // After the cancel the switch shows open and both sizes are unchanged.
            Assert.Contains("m_pOnlyWifiOpenButton\n  m_pCaCheSize \"3MB\"\n  m_pDownFileText \"3MB\"", output.Split("> click Click_ClearCache_Cancel\n")[1]); // cancel clears nothing
            // A new run on the same folder shows that the wifi choice was kept and that both
            // confirms emptied their files.
            output = Run($"click Click_More\nclick Click_Set\ndump {S}\n", data);
            Assert.Contains("m_pOnlyWifiOpenButton\n  m_pCaCheSize \"0MB\"\n  m_pDownFileText \"0MB\"", Dump(output, S));
        }

        [Fact]
        public void AboutMeShowsANewVersionAndItsUpdateOpensItsAddress()
        {
            // Open shows AboutMe, dumps it and taps the update button.
            const string A = M + "AboutMe", Open = "click Click_More\nclick Click_Set\nclick Click_AboutMe\nwait 1\ndump " + A + "\nclick Click_UpdateVersion\n";
            // url is a JSON fragment with its own trailing comma, so passing "" leaves the url
            // field out of the added version 2.3.
            Action<JsonNode> newer(string url) => d => d["versions"].AsArray().Add(JsonNode.Parse($"{{\"id\":\"4\",\"name\":\"V2.3\",\"number\":\"2.3\",\"content\":\"新\",{url}\"time\":\"2019-01-01\"}}"));
            var output = Run(Open, serverData: ServerData(newer("\"url\":\"http://app.example/app-2.3.apk\",")));
            Assert.Contains("m_pNewVersionText \"检测到新版本 V 2.3\"", Dump(output, A));
            Assert.Contains("[Application.OpenURL] http://app.example/app-2.3.apk", output);
            // Without a url the update logs an error and opens nothing.
            output = Run(Open, serverData: ServerData(newer("")));
            Assert.Contains("Error: 下载地址错误", output);
            Assert.DoesNotContain("OpenURL", output);
            output = Run("network none\n" + Open + $"network wifi\nclick {A}/Click_Back\n" + Open); // no connection, then the newest already: nothing to update
            // Each AboutMe dump is only its back button: neither the offline open nor the
            // up-to-date open shows a new version.
            Assert.All(output.Split("> dump " + A + "\n").Skip(1), d => Assert.Equal("AboutMe\n  Click_Back", d.Split("\n> ")[0]));
            // Two dumps make three parts.
            Assert.Equal(3, output.Split("> dump " + A + "\n").Length);
        }

        [Fact]
        public void ScanCodeLoadsTheScannedHouseOrShowsTheTextsErrorAndBackReturnsToMain()
        {
            var data = Directory.CreateTempSubdirectory("elranix").FullName;
            // Scans a ?house= link and dumps the message, goes back, scans an ?id= link offline
            // and dumps loading, then scans it again online.
            var output = Run(Resume + $"click Click_ScanCode\nwait 0.5\ndump {MS}\n{Scan}http://house.example/saoma.html?house=1002\nwait 0.5\ndump m_pShowMsg\nwait 2\n"
                + $"click {M}ScanCode/Click_Back\ndump {MS}\nclick Click_ScanCode\nnetwork none\n{Scan}http://house.example/saoma.html?id=1002#house\nwait 1\ndump Loading_Canvas(Clone)\nnetwork wifi\n"
                + $"{Scan}http://house.example/saoma.html?id=1002#house\nwait 0.5\ndump Loading_Canvas(Clone)\nwait 3\n", data);
            var screens = output.Split("> dump " + MS + "\n").Skip(1).ToArray();
            // While scanning, ScanCode is the first screen under UIMainSwitch.
            Assert.StartsWith("UIMainSwitch\n  ScanCode\n", screens[0]);
            // A link that carries house= instead of id= gets the parameter error.
            Assert.Contains("m_pShowMsg \"error: 参数错误\"", output);
            Assert.StartsWith("UIMainSwitch\n  Main\n", screens[1]);
            // Split at the next prompt so that only this dump is searched.
            Assert.DoesNotContain("\n  ScanCode\n", screens[1].Split("\n> ")[0]);
            Assert.DoesNotContain("m_pProgress", Dump(output, "Loading_Canvas(Clone)")); // no connection: the loading dialog goes
            // The second loading dump, after the online scan, finds the dialog.
            Assert.StartsWith("Loading_Canvas(Clone)\n", output.Split("> dump Loading_Canvas(Clone)\n")[2]);
            // The scan downloaded house 1002.
            Assert.Contains(Files(data), f => f.EndsWith("house_1002.assetBundle"));
        }

        [Fact]
        public void MenuOpensEachScreenAndBackReturnsToMain()
        {
            // Seven dumps, each after opening a screen from the menu or leaving it with escape or
            // the screen's own back button.
            var output = Run("click Click_More\nclick Click_History\ndump Canvas\nclick Click_More\nclick Click_MyDoc\ndump Canvas\nkey escape\ndump Canvas\n"
                + $"click Click_More\nclick Click_MyColl\ndump Canvas\nclick {M}MyCollection/Click_Back\ndump Canvas\nclick Click_More\nclick Click_Set\nclick Click_AboutMe\ndump Canvas\nkey escape\ndump Canvas\n");
            // Each part starts just after the UIMainSwitch line, so its first line, trimmed, is
            // the first screen listed under it.
            var screens = output.Split("> dump Canvas\nCanvas\n  UIMainSwitch\n").Skip(1).Select(s => s.Split('\n')[0].Trim()).ToArray();
            Assert.Equal(new[] { "HistoryRecord", "MyDocument", "Main", "MyCollection", "Main", "AboutMe", "Main" }, screens);
        }

        [Fact]
        public void ScanTextsWithoutTheHouseLinkFormOrForNoHouseLoadNothing()
        {
            // The first text lacks the link form; the second is a well-formed link to id 1009.
            var output = Run($"click Click_ScanCode\n{Scan}house=1001#house\nwait 0.5\ndump m_pShowMsg\nwait 2\n{Scan}http://house.example/saoma.html?id=1009#house\nwait 0.5\ndump m_pShowMsg\n");
            // The malformed text is logged as a format error.
            Assert.Contains("二维码返回域名格式错误：house=1001#house", output);
            Assert.Contains("m_pShowMsg \"error: 参数错误\"", output);
            // The unknown id 1009 gets the no-data message.
            Assert.Contains("m_pShowMsg \"未发现对应数据\"", output);
            // No bundle was requested for either scan.
            Assert.DoesNotContain("asset_android", output);
        }

        [Fact]
        public void WifiOnlyAsksBeforeOpeningAHouseOnAMobileNetwork()
        {
            var data = Directory.CreateTempSubdirectory("elranix").FullName;
            // The first run turns wifi-only on in the shared data folder.
            Run("click Click_More\nclick Click_Set\nclick Click_OnlyWifiDown\n", data);
            // The second run, on a mobile network, taps a hot house and dumps the network dialog.
            var output = Run($"click {Hot}\ndump NetLink_Canvas(Clone)\n", data, network: "mobile");
            Assert.Contains("> dump NetLink_Canvas(Clone)\nNetLink_Canvas(Clone)\n", output);
        }
    }
}
