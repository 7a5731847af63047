/*
 * Drives the app through scripted command runs and checks what the runs print, the state they
 * leave behind and the server log. Each scenario builds a command script from shared fragments,
 * runs it through AppRun with a temporary data directory where one is needed, then slices the text
 * printed by each dump command with Dump. Tests that run more than once on the same data directory
 * carry the download table and the cached files from one run to the next. ViewersRulesTests also
 * builds panorama components directly, sets private fields and calls private methods through
 * reflection, and checks the resulting rotations.
 */
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Xunit;

namespace ElraNix.Tests
{
    /// <summary>House download and the viewers: loading, 3D, effect pictures, panorama, VR.</summary>
    public class ViewersTests
    {
        /// <summary>
        /// Logs in with a fixed account, then waits one second before the next command.
        /// </summary>
        const string Login = "type m_pUserName 13800138000\ntype m_pUserPassWorld test1234\nclick Click_Login_Button\nwait 1\n";
        // the first start of scene start pauses Unity behind the web view; the next start resumes it
        const string Resume = "scene start\nwait 1\n";
        /// <summary>
        /// Full path to the house button of the first cloned hot-house entry on the main panel.
        /// </summary>
        const string Hot = "click Canvas/UIMainSwitch/Main/m_pViewGrid/UIHouseHot_Button(Clone)/Click_House_Button\n";
        /// <summary>
        /// Open3D adds six seconds after the tap so the house's bundles can download and its scene
        /// can load. View is the path prefix of the 3D view's controls.
        /// </summary>
        const string Open3D = Login + Resume + Hot + "wait 6\n", View = "ViewManager/m_pComm/";
        /// <summary>
        /// Prefix of a send command; the message text is appended after the trailing space.
        /// </summary>
        const string Send = "send DCloud OnReceiveMsgFromDCloud ";

        /// <summary>
        /// Appends quit so every script ends the app. It passes the optional data directory and
        /// network mode through, together with the fixed "ReLogin" argument.
        /// </summary>
        internal static string Run(string commands, string data = null, string network = null) => AppRun.Run(commands + "quit\n", data, "ReLogin", network);
        /// <summary>
        /// Splits the output on the echoed "&gt; dump path" line and takes piece n, so n = 2 is the
        /// second dump of that path. It then cuts the piece at the next prompt. The pattern
        /// includes the newline, so "Canvas" does not match "&gt; dump Canvas/UIEffect", and an
        /// empty path matches only a bare dump.
        /// </summary>
        internal static string Dump(string output, string path, int n = 1) => output.Split((path == "" ? "> dump" : "> dump " + path) + "\n")[n].Split("\n> ")[0];
        /// <summary>
        /// Builds a vr message with one roominfo entry, house 1002, whose Android asset is the
        /// given bundle URL.
        /// </summary>
        static string Room(string bundle) => Send + "{\"type\":\"vr\",\"roominfo\":[{\"house_id\":\"1002\",\"name\":\"B2\",\"asset_android\":\"" + bundle + "\"}]}\n";
        const string Room1002 = "http://vroom.example/Uploads/asset_android/house_1002.assetBundle";
        /// <summary>
        /// Reads the download table the app writes under the data directory. The tests treat
        /// downState 1 as finished, 2 as failed, 0 as never started, and downloadprogress as a byte
        /// count.
        /// </summary>
        internal static JsonArray Downloads(string data) => (JsonArray)JsonNode.Parse(File.ReadAllText(Path.Combine(data, "persistent/Cache/DB/db3.DownFileTable.json")));

        [Fact]
        public void DownloadKeepsTheSceneAndModelsAndAMissingModelReturnsToStart()
        {
            // The fresh directory starts with an empty download table, and both runs share it, so
            // the second run finds the first run's bundles.
            var data = Directory.CreateTempSubdirectory("elranix").FullName;
            Run(Open3D, data);
            var rows = Downloads(data);
            // Opening one house downloads four bundles: its scene and its three product models.
            Assert.Equal(new[] { "dining_20.assetBundle", "house_1001.assetBundle", "sofa_01.assetBundle", "table_12.assetBundle" }, rows.Select(r => (string)r["filename"]).OrderBy(f => f));
            Assert.All(rows, r => Assert.Equal(1, (int)r["downState"]));
            // The served scene bundle is a text stub that names the scene path it holds.
            Assert.Equal("scene: Assets/Scenes/house_1001.unity\n", File.ReadAllText(Path.Combine(data, "persistent/Cache/GalbevelAsset/houseScenes/house_1001.assetBundle")));

            // House 1003 is opened from a scanned code and needs a model, desklamp_26, that cannot
            // be downloaded. The loading dialog is dumped after half a second, before the app
            // returns to start.
            var output = Run(Resume + "click Click_ScanCode\nsend ScanCode QRScanFinished http://vroom.example/saoma.html?id=1003#house\nwait 0.5\ndump Loading_Canvas(Clone)\nwait 4\ndump\n", data);
            Assert.Contains("m_pProgress \"Oops,文件丢失！", Dump(output, "Loading_Canvas(Clone)"));
            Assert.Contains("UIMainSwitch", Dump(output, ""));
            Assert.DoesNotContain("PreSceneManager", Dump(output, ""));
            // The missing model's row stays in the table, but it is not marked finished.
            Assert.NotEqual(1, (int)Downloads(data).Single(r => (string)r["filename"] == "desklamp_26.assetBundle")["downState"]);
        }

        [Fact]
        public void LoadingShowsThePercentageAndAsksFirstOnMobileDataWhenWifiOnlyIsSet()
        {
            var data = Directory.CreateTempSubdirectory("elranix").FullName;
            // Opens More, then Settings, toggles the Wi-Fi-only switch, and closes the settings
            // with escape.
            const string WifiOnly = "click Click_More\nclick Click_Set\nclick Click_OnlyWifiDown\nkey escape\n";
            // The mobile network mode makes the Wi-Fi-only rule apply. The second half goes back
            // from the 3D view, toggles the switch again, and cancels the dialog.
            var output = Run(Login + Resume + WifiOnly + Hot + "dump NetLink_Canvas(Clone)\nclick BtnOk\ndump Loading_Canvas(Clone)\nwait 6\ndump ViewManager\n"
                + $"click {View}Click_Back_Button\nwait 1\n" + WifiOnly + Hot + "click BtnCancel\ndump\n", data, "mobile");
            Assert.Contains("  BtnOk\n", Dump(output, "NetLink_Canvas(Clone)"));
            Assert.Contains("  BtnCancel", Dump(output, "NetLink_Canvas(Clone)"));
            // Once OK is pressed, the download goes ahead and the loading text shows a whole
            // percentage.
            Assert.Matches("m_pProgress \"正在下载 \\d+%\"", Dump(output, "Loading_Canvas(Clone)"));
            Assert.Contains("m_pComm", Dump(output, "ViewManager"));
            // Cancel closes the dialog, and no house is opened.
            Assert.DoesNotContain("NetLink_Canvas", Dump(output, ""));
            // OK cleared the setting, so the second switch set it again and the dialog came back
            Assert.DoesNotContain("! no object BtnCancel", output);
            // The setting is saved in the plain-text preferences file under the data directory.
            Assert.Contains("DownFileOnlyWifi=1", File.ReadAllText(Path.Combine(data, "playerprefs.txt")));
        }

        [Fact]
        public void ATapOnTheLoadingDialogStopsTheDownloadAndTheHouseDoesNotOpen()
        {
            var data = Directory.CreateTempSubdirectory("elranix").FullName;
            // The whole loading canvas is clicked while the download is still running.
            var output = Run(Login + Resume + Hot + "dump Loading_Canvas(Clone)\nclick Loading_Canvas(Clone)\nwait 6\ndump\n", data);
            Assert.DoesNotContain("CancelDownload", Dump(output, "Loading_Canvas(Clone)")); // the button is LoadVR's
            Assert.Contains("UIMainSwitch", Dump(output, ""));
            Assert.DoesNotContain("PreSceneManager", Dump(output, ""));
            // At least one bundle is left unfinished after the tap.
            Assert.Contains(Downloads(data), r => (int)r["downState"] != 1);
        }

        [Fact]
        public void TheHouseSceneOpensInLandscapeWithItsProductsPlacedAndABundleWithoutSceneShowsItsMessage()
        {
            var output = Run(Open3D + "dump Root\ndump ViewManager\n");
            // The three products hang under their product-code nodes, spaced 1.5 apart along x at
            // z = 2.
            Assert.Contains("Root\n  P001\n    sofa_01 (at -1.5,0,2)\n  P012\n    table_12 (at 0,0,2)\n  P020\n    dining_20 (at 1.5,0,2)", Dump(output, "Root"));
            Assert.Contains("[Screen.orientation] LandscapeLeft", output);
            Assert.Contains("  m_pComm\n    Click_Back_Button\n    Click_Effect_Button\n    Click_Panorama_Button\n    Click_VR_Button\n    m_pCollection", Dump(output, "ViewManager"));

            // A fresh run is sent a room whose asset is a model bundle instead of a scene, so
            // loading it ends in the scene-error dialog.
            output = AppRun.Run(Room("http://assets.example/android201720/sofa_01.assetBundle") + "wait 3\ndump MessageShowDialog(Clone)\nquit\n");
            Assert.Contains("Oops，场景出错！", Dump(output, "MessageShowDialog(Clone)"));
        }

        [Fact]
        public void EffectPicturesAndPanoramaOpenSceneEffectAndBackGoesToStart()
        {
            // Each fragment switches between the effect and panorama views and dumps the view it
            // lands in.
            const string ToPanorama = "click Canvas/UIEffect/Click_Panorama_Button\nwait 1\ndump Canvas/UIPanorama\n", ToEffect = "click Canvas/UIPanorama/Click_Effect_Button\nwait 1\ndump Canvas/UIEffect\n";
            // First pass: effects, then panorama, then back to effects; pick an effect, then go
            // back to start. Second pass: open the house again and go straight to panorama. Drag
            // the picture, switch to effects, then go back.
            var output = Run(Open3D + $"click {View}Click_Effect_Button\nwait 3\ndump Canvas\n{ToPanorama}{ToEffect}"
                + "click Canvas/UIEffect/m_pEffectListParent/UIEffectList_Button(Clone)/Click_SetEffectMain\nclick Canvas/UIEffect/Click_Back_Button\nwait 1\ndump\n"
                + Hot + $"wait 4\nclick {View}Click_Panorama_Button\nwait 3\ndump Canvas\ndrag Canvas/UIPanorama 200 -100\n{ToEffect}click Canvas/UIEffect/Click_Back_Button\nwait 1\n");
            var effect = Dump(output, "Canvas");
            Assert.Contains("  UIEffect\n", effect);
            Assert.Contains("    m_pMainImage <>\n", effect);
            // The number of split pieces minus one counts occurrences: two effect list entries,
            // each with an image.
            Assert.Equal(2, effect.Split("UIEffectList_Button(Clone)\n        Click_SetEffectMain\n        m_pImage <>").Length - 1);
            Assert.Contains("UIMainSwitch", Dump(output, ""));
            Assert.DoesNotContain("m_pComm", Dump(output, ""));
            // The second Canvas dump is taken from the second pass, where the panorama was opened
            // directly.
            var panorama = Dump(output, "Canvas", 2);
            Assert.Contains("  UIPanorama\n", panorama);
            Assert.Equal(2, panorama.Split("UIPanoramaList_Button(Clone)\n        Click_SetPanoramaMain_Button\n        m_pImage <>").Length - 1);
            // Only the output between choosing an effect and pressing back is checked for errors.
            Assert.DoesNotContain("Error", output.Split("> click Canvas/UIEffect/m_pEffectListParent")[1].Split("> click Canvas/UIEffect/Click_Back_Button")[0]);
            // a switch shows the other kind's pictures, from either button of the 3D view
            Assert.Equal(2, Dump(output, "Canvas/UIPanorama").Split("m_pImage <>").Length - 1);
            // The second effect dump has three images, which fits a main image plus the two list
            // images.
            Assert.Equal(3, Dump(output, "Canvas/UIEffect", 2).Split(" <>").Length - 1);
        }

        [Fact]
        public void FavouriteToggleRemovesAndAddsTheHouse()
        {
            // Taps the favourite toggle twice and dumps it after each tap.
            var output = Run(Open3D + $"click {View}m_pCollection\nwait 1\ndump {View}m_pCollection\nclick {View}m_pCollection\nwait 1\ndump {View}m_pCollection\n");
            // The house starts as a favourite, so the first tap sends the delete request and the
            // second sends the add request.
            Assert.Contains("collect_delete , Result: {\"code\":\"1001\",\"message\":\"removed\"}", output);
            Assert.Contains("collect_add , Result: {\"code\":\"1001\",\"message\":\"collected\"}", output);
            Assert.Contains("m_pCollection [ ]", Dump(output, View + "m_pCollection"));
            Assert.Contains("m_pCollection [x]", Dump(output, View + "m_pCollection", 2));
        }

        [Fact]
        public void VrButtonAndPanelSwitchTheMojingViewOnAndBackLeavesIt()
        {
            // Opens the VR panel and enters VR, dumps the whole scene, then presses escape to
            // leave.
            var output = Run(Open3D + $"click {View}Click_VR_Button\nclick ViewManager/m_pGotoVRPanel/Click_GotoVR_Button\ndump\nkey escape\nwait 1\ndump ViewManager\n");
            var vr = Dump(output, "");
            Assert.Contains("ViewManager\n  m_pVR\n    m_pVRFirstPostion\n", vr);
            // Entering VR creates a separate MojingSDK object at the root of the scene.
            Assert.Contains("\nMojingSDK\n", vr);
            Assert.Contains("  m_pComm\n", Dump(output, "ViewManager"));
            // The exit message is logged when escape leaves VR.
            Assert.Contains("=========退出魔镜===========", output);
        }

        [Fact]
        public void InitVrLoadsTheRoomAndGoes3DAndCancelReturnsToStart()
        {
            // A vr message on its own, with no login, downloads house 1002 and opens its 3D view
            // with the scene manager.
            var output = AppRun.Run(Room(Room1002) + "wait 4\ndump\nquit\n");
            Assert.Contains("ViewManager\n  m_pComm\n", Dump(output, ""));
            Assert.Contains("\nPreSceneManager\n", Dump(output, ""));

            // The cancel button is pressed at 1.9 seconds, while loading is still under way. The
            // app logs the cancel message and stays on the web view, with no house scene.
            output = AppRun.Run(Room(Room1002) + "wait 1.9\nclick CancelDownload\nwait 4\ndump\nquit\n");
            Assert.Contains("已经取消下载", output);
            Assert.Contains("\nDCloud\n", Dump(output, ""));
            Assert.DoesNotContain("PreSceneManager", Dump(output, ""));
        }

        [Fact]
        public void Panorama360ShowsThePictureOrItsMessageAndBackGoesToStart()
        {
            // Each panorama request is a send of a share-page URL whose pic_url parameter is
            // appended.
            const string Pano = Send + "http://share1.example/share/index.php?pic_url=";
            // Three requests: a real picture, which is then dragged by touch and left with back;
            // an empty pic_url, also left with back; and a file that fails to load.
            var output = AppRun.Run(Pano + "http://vroom.example/Uploads/panorama/1002_1.jpg\nwait 1\ndump Panorama_Control\ntouch 0 200\ntouch 10 0\ndump Sphere\nclick Panorama_Control/btn_back\nwait 1\n"
                + Pano + "\nwait 1\ndump Panorama_Control\nclick Panorama_Control/btn_back\nwait 1\n" + Pano + "http://vroom.example/Uploads/panorama/gone.txt\nwait 1\ndump Panorama_Control\nquit\n");
            // With a picture shown, the message text is empty.
            Assert.Contains("Panorama_Control\n  btn_back\n  text \"\"", Dump(output, "Panorama_Control"));
            // Back from the panorama asks the Android side to show the web view again.
            Assert.Contains("[Android] com.ralvovik.tool.SuperTool.ShowDCloudView()", output.Split("> click Panorama_Control/btn_back")[1]);
            Assert.Contains("> dump Sphere\nSphere (turned 90,355,0)\n", output); // a finger's drag turns it, pitch held at 90
            // The second and third dumps hold the messages for the empty address and the failed
            // file.
            Assert.Contains("  obj_img\n  text \"全景图地址为空！\"", Dump(output, "Panorama_Control", 2));
            Assert.Contains("  obj_img\n  text \"全景图下载出错！\"", Dump(output, "Panorama_Control", 3));
        }
    }

    /// <summary>The rules the viewers rest on: resuming a download, the panorama's pitch.</summary>
    public class ViewersRulesTests
    {
        [Fact]
        public void APartialDownloadResumesWithARangeRequest()
        {
            var data = Directory.CreateTempSubdirectory("elranix").FullName;
            // Opens the first hot house in a fresh data directory and dumps its product root.
            const string Open = "type m_pUserName 13800138000\ntype m_pUserPassWorld test1234\nclick Click_Login_Button\nwait 1\nscene start\nwait 1\n"
                + "click Canvas/UIMainSwitch/Main/m_pViewGrid/UIHouseHot_Button(Clone)/Click_House_Button\nwait 6\ndump Root\n";
            ViewersTests.Run(Open, data);
            var rows = ViewersTests.Downloads(data);
            var scene = rows.Single(r => (string)r["filename"] == "house_1001.assetBundle");
            // Marks the scene row as partly downloaded, with 10 bytes already counted.
            scene["downState"] = 3;
            scene["downloadprogress"] = 10;
            File.WriteAllText(Path.Combine(data, "persistent/Cache/DB/db3.DownFileTable.json"), rows.ToJsonString());
            var file = Path.Combine(data, "persistent/Cache/GalbevelAsset/houseScenes/house_1001.assetBundle");
            // Writes exactly 10 bytes, matching downloadprogress, so a resume from byte 10
            // rebuilds the full stub.
            File.WriteAllText(file, "scene: Ass");

            var output = ViewersTests.Run(Open, data);
            // The HTTP 206 status shows the second run sent a range request rather than fetching
            // the whole file.
            Assert.Contains("[http] GET vroom.example/Uploads/asset_android/house_1001.assetBundle -> 206", AppRun.ServerLog);
            Assert.Equal("scene: Assets/Scenes/house_1001.unity\n", File.ReadAllText(file));
            Assert.Contains("  P001\n    sofa_01", ViewersTests.Dump(output, "Root"));
        }

        [Fact]
        public void FailedDownloadsFreeTheirSlotsAndAFileThatCannotBeWrittenIsNotDone()
        {
            const string Open = "type m_pUserName 13800138000\ntype m_pUserPassWorld test1234\nclick Click_Login_Button\nwait 1\nscene start\nwait 1\n"
                + "click Canvas/UIMainSwitch/Main/m_pViewGrid/UIHouseHot_Button(Clone)/Click_House_Button\nwait 6\n";
            // the connection goes before the pictures download: more than five fail, and each one is started
            var data = Directory.CreateTempSubdirectory("elranix").FullName;
            // The network is cut after the house opens, so every effect picture download fails.
            ViewersTests.Run(Open + "network none\nclick ViewManager/m_pComm/Click_Effect_Button\nwait 3\n", data);
            var rows = ViewersTests.Downloads(data);
            // More than five failures, and no row left at 0, show that a failed download does not
            // keep its slot and the queued ones still start.
            Assert.True(rows.Count(r => (int)r["downState"] == 2) > 5, rows.ToJsonString());
            Assert.DoesNotContain(rows, r => (int)r["downState"] == 0);

            // the scene's file cannot be written: its download is an error, with no bytes counted
            data = Directory.CreateTempSubdirectory("elranix").FullName;
            // A directory at the scene file's path makes the file impossible to write.
            Directory.CreateDirectory(Path.Combine(data, "persistent/Cache/GalbevelAsset/houseScenes/house_1001.assetBundle"));
            ViewersTests.Run(Open, data);
            var scene = ViewersTests.Downloads(data).Single(r => (string)r["filename"] == "house_1001.assetBundle");
            Assert.Equal(2, (int)scene["downState"]);
            // A download that fails because of the write counts no bytes.
            Assert.Equal(0, (int)scene["downloadprogress"]);
        }

        [Fact]
        public void DraggingThePanoramaHoldsThePitchWithin80Degrees()
        {
            // The holder is kept inactive while the component is added and its camera is set.
            var holder = new UnityEngine.GameObject("UIPanorama");
            holder.SetActive(false);
            var panorama = holder.AddComponent<ElraNix.UI.UIPanorama>();
            var camera = new UnityEngine.GameObject("m_pCamera").AddComponent<UnityEngine.Camera>();
            // Gives the component a camera through its private field, so OnDrag has something to
            // turn.
            typeof(ElraNix.UI.UIPanorama).GetField("m_pCamera", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(panorama, camera);
            // Applies the same drag a given number of times and returns the camera's pitch,
            // rounded to two places. The pitch carries over from one call to the next.
            float Pitch(float dy, int times)
            {
                for (int i = 0; i < times; i++)
                    panorama.OnDrag(new UnityEngine.EventSystems.PointerEventData(null) { delta = new UnityEngine.Vector2(10, dy) });
                return (float)System.Math.Round(camera.transform.eulerAngles.x, 2);
            }
            // Each unit of upward drag turns the pitch by -0.3 degrees: 10 × -0.3 = -3, which
            // reads as 357.
            Assert.Equal(357f, Pitch(10, 1));  // a drag up of 10 looks up 3 degrees
            // Twenty more drags of 50 would add -300 degrees, but the pitch stops at -80, which
            // reads as 280.
            Assert.Equal(280f, Pitch(50, 20)); // up no more than 80
            Assert.Equal(80f, Pitch(-50, 40)); // down no more than 80
            // Starting from the clamp at +80, one drag of 100 takes off 30, leaving 50.
            Assert.Equal(50f, Pitch(100, 1));
        }

        [Fact]
        public void GyroControlTurnsThePanoramaWithThePhone()
        {
            // the scene's control is by hand; a scene set to the gyroscope follows the phone's attitude, turned half round z
            var control = new UnityEngine.GameObject("Panorama_Control").AddComponent<Panorama_Control>();
            control.type = Operation.Gyro;
            control.btn_back = new UnityEngine.GameObject("btn_back", typeof(UnityEngine.UI.Button));
            control.obj_img = new UnityEngine.GameObject("obj_img");
            control.text = new UnityEngine.GameObject("text").AddComponent<UnityEngine.UI.Text>();
            control.obj_rote = new UnityEngine.GameObject("Sphere");
            // The picture URL is a static field shared across runs, so it is cleared before Start
            // reads it.
            Panorama_Img.img_url = "";
            // Looks up the named method, public or not, and invokes it on the control with no
            // arguments.
            void Call(string name) => typeof(Panorama_Control).GetMethod(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic).Invoke(control, null);
            Call("Start");
            UnityEngine.Input.gyro.attitude = UnityEngine.Quaternion.Euler(10, 20, 0);
            Call("Update");
            Call("OnDestroy");
            var turned = control.obj_rote.transform.eulerAngles;
            // The attitude Euler(10, 20, 0) comes out as (10, 20, 180), the attitude turned a half
            // turn about z.
            Assert.Equal(new[] { 10f, 20f, 180f }, new[] { turned.x, turned.y, turned.z }.Select(v => (float)System.Math.Round(v, 2)));
            // OnDestroy leaves the gyroscope switched off.
            Assert.False(UnityEngine.Input.gyro.enabled);
        }
    }
}
