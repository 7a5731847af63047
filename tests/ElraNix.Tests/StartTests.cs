using Xunit;

namespace ElraNix.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartSceneRunsItsScriptsAndThePlayerCommands()
        {
            var output = AppRun.Run("dump Canvas\nscene start\ndump UIMainSwitch\nquit\n");
            // DCloud's first Start pauses the app and asks the shell to hide the Unity view
            Assert.Contains("#### Unity:  DCloud.HideUnityView!!!", output);
            Assert.Contains("[Android] com.ralvovik.tool.SuperTool.HideUnityView()", output);
            // dump prints the active hierarchy: the main panel is shown, the others hidden
            Assert.Contains("    Main\n", output);
            Assert.DoesNotContain("    Set\n", output);
            Assert.Contains("[Application.Quit]", output);
        }
    }
}
