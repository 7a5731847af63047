/*
 * Tests the messages the native shell sends into the app, checking the Android calls and log lines
 * in AppRun's output. Messages to DCloud's OnReceiveMsgFromDCloud carry ar or vr JSON or a share
 * link, and messages to SuperToolManager carry page text. Ar builds an ar message from product
 * ids, and Models reads back, for each send, the models created after it.
 */
using System.Linq;
using Xunit;

namespace ElraNix.Tests
{
    /// <summary>The native shell's messages to DCloud and SuperTool.</summary>
    public class ShellTests
    {
        const string Send = "send DCloud OnReceiveMsgFromDCloud ";
        const string Pano = "http://assets.shop-storage.example/upload/picture/P1.jpg";

        /// <summary>
        /// Ar(1, 2) lists M1/1 then M2/2 and adds a one-second wait; Ar() sends an empty list.
        /// </summary>
        static string Ar(params int[] ids) =>
            Send + "{\"type\":\"ar\",\"productlist\":[" + string.Join(",", ids.Select(i => $"{{\"unique_model_name\":\"M{i}\",\"product_id\":\"{i}\"}}")) + "]}\nwait 1\n";

        // the models created after each message, in order
        static string[] Models(string output) => output.Split("> send").Skip(1)
            .Select(s => string.Join(",", s.Split('\n').Where(l => l.StartsWith("createModelInfo: ")).Select(l => l.Substring(17)))).ToArray();

        [Fact]
        public void StartHidesTheUnityViewAndAStartAfterAViewerReturnsToTheWebView()
        {
            var output = AppRun.Run("scene start\n" + Send + "http://share1.example/share/index.php?pic_url=" + Pano + "\nwait 1\nclick btn_back\nwait 1\nquit\n");
            // The Unity view is hidden before the resume line appears.
            int hide = output.IndexOf("[Android] com.ralvovik.tool.SuperTool.HideUnityView()"), resume = output.IndexOf("### ResumeUnity()");
            Assert.True(hide >= 0 && resume > hide, output);
            // Going back from the panorama viewer shows the web view after the resume.
            Assert.True(output.IndexOf("[Android] com.ralvovik.tool.SuperTool.ShowDCloudView()") > resume, output);
        }

        [Fact]
        public void ArMessagesMergeTheKeptProductsAndCreateTheirModels()
        {
            var output = AppRun.Run(Ar(1, 2) + Ar(3, 1) + Ar(4, 5, 6, 7, 8, 9, 10, 11, 12) + Ar() + Send + "not json\ndump\nquit\n");
            // Models come out newest first: after (1,2) they are 2,1; after (3,1) they are 1,3,2;
            // after nine more only ten are made, with 3 and 2 gone. The empty message and the
            // non-JSON text create none.
            Assert.Equal(new[] { "2,1", "1,3,2", "12,11,10,9,8,7,6,5,4,1", "", "" }, Models(output));
            Assert.Contains("finsih download bundle with bundle name M1 ", output);
            Assert.Contains("### DCloud.OnReceiveARMsgFromDCloud _arMsg.productlist is null!", output);
            // The non-JSON text is logged as a JSON error rather than stopping the app.
            Assert.Contains("Error: ### OnReceiveMsgFromDCloud: LitJson.JsonException", output);
            Assert.Contains("\nDCloud\n", output);
            Assert.Contains("\nARManager\n", output);
            // Split at the go-back log, so the two parts are before and after leaving AR.
            var back = AppRun.Run(Ar(1) + "wait 2\nclick back_btn\nwait 1\nquit\n").Split("### GoBack!!!");
            Assert.Contains("[Screen.orientation] LandscapeLeft", back[0]); // the AR screen turns, and back again
            Assert.Contains("[Screen.orientation] Portrait", back[1]);
        }

        [Fact]
        public void VrMessageLoadsTheFirstRoomAndResumesTheVrView()
        {
            var output = AppRun.Run(Send + "{\"type\":\"vr\",\"roominfo\":[{\"house_id\":\"1993\",\"name\":\"K\"},{\"house_id\":\"2\"}]}\nwait 1\nquit\n");
            Assert.Contains("[Android] com.ralvovik.tool.SuperTool.ResumeMojing()", output);
            Assert.Contains("### LoadVR.loading !!!", output);
            // The first room of roominfo becomes house_mes in the VR data.
            Assert.Contains("load vr _data json: {\"house_mes\":{\"house_id\":\"1993\",\"name\":\"K\"", output);
        }

        [Fact]
        public void PanoramaMessagesLoadPanorama360WithThePictureAddress()
        {
            // Two share hosts, each carrying a pic_url; each picture address is logged for
            // download.
            var output = AppRun.Run(Send + "http://share1.example/share/index.php?pic_url=" + Pano + "\nwait 1\n" + Send + "http://share2.example/share/index.php?pic_url=" + Pano + "2\nwait 1\nquit\n");
            Assert.Contains("下载地址：" + Pano + "\n", output);
            Assert.Contains("下载地址：" + Pano + "2\n", output);
            Assert.Contains("关闭下载界面！", output);
        }

        [Fact]
        public void WebPageMessagesAreAnsweredWithAnEscapedAlert()
        {
            var output = AppRun.Run("send SuperToolManager receivemessage it's a\\b \"x\"\nsend SuperToolManager receivemessage two\nquit\n");
            // The page text is quoted inside alert('…'), with the apostrophe and the backslash
            // escaped.
            Assert.Contains("[Android] com.ralvovik.tool.SuperTool.DcloudEvalJS(com.ralvovik.tool.SuperTool.PopMsg().pwebview, \"alert( 'it\\'s a\\\\b \"x\"' );\")", output);
            Assert.Contains("js=alert( 'two' );", output);
        }
    }
}
