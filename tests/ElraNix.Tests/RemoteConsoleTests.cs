/*
 * Tests the remote console inside the test process. SConsoleNetwork objects of type EDITOR act as
 * the viewer, while the app side is SRemoteConsole, the RemoteDebug component or an
 * SConsoleNetwork of type APPLICATION, linked over loopback TCP or in local mode. Pump advances
 * one engine frame and one viewer update per round until its condition holds. The assembly
 * attribute turns off test parallelization, so the static SRemoteConsole state, the engine frames
 * and the fixed ports are never used by two tests at once.
 */
using System;
using System.Collections.Generic;
using RalneRia;
using UnityEngine;
using Object = UnityEngine.Object;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ElraNix.Tests
{
    public class RemoteConsoleTests
    {
        /// <summary>
        /// Each round runs an engine frame, updates the viewer and sleeps 5 ms; after 300 rounds,
        /// about 1.5 s or more, the final assert fails the test if done is still false.
        /// </summary>
        static void Pump(SConsoleNetwork viewer, Func<bool> done)
        {
            for (int i = 0; i < 300 && !done(); i++)
            {
                Engine.Frame();
                viewer.Update();
                System.Threading.Thread.Sleep(5);
            }
            Assert.True(done());
        }

        [Fact]
        public void ClientSendsLogsAndCommandsToTheHost()
        {
            var viewer = new SConsoleNetwork(SConsoleType.EDITOR);
            var logs = new List<LogData>();
            var commands = new List<string>();
            viewer.delegateOnReceiveLog = logs.Add;
            viewer.delegateOnReceiveRegistCommand = commands.Add;
            // The port the host actually got is read back with GetSocketPort, since a host can
            // take the next port when 27950 is busy.
            viewer.StartHost(27950, 10, true);
            string received = null;
            // Records what the app side receives from the viewer.
            SRemoteConsole.delegateOnReceiveCommand = c => received = c;
            // the app's RemoteDebug starts the client and hooks Debug.Log in its Start
            var remote = new GameObject("RemoteDebug").AddComponent<RemoteDebug>();
            remote.hostIPAddress = "127.0.0.1";
            remote.port = viewer.GetSocketPort();
            // One frame runs RemoteDebug's Start, which connects the client.
            Engine.Frame();
            SRemoteConsole.RegistCommand("reload");
            // Taken before the log, which must report this same frame count.
            int frame = Time.frameCount;
            Debug.LogWarning("remote hello");
            Pump(viewer, () => logs.Exists(l => l.logContent == "remote hello") && commands.Contains("reload"));
            var log = logs.Find(l => l.logContent == "remote hello");
            Assert.Equal(LogType.Warning, log.logType);
            Assert.Equal(frame, log.frameCount);
            // The stack trace names this test method.
            Assert.Contains(nameof(ClientSendsLogsAndCommandsToTheHost), log.logStackTrace);
            // Commands also go the other way, from the viewer to the app.
            viewer.SendCommand("pause-all");
            Pump(viewer, () => received == "pause-all");
            Object.DestroyImmediate(remote.gameObject);
            // Destroying the component shut the remote console down.
            Assert.True(SRemoteConsole.IsShotDown());
            viewer.End();
        }

        [Fact]
        public void PausePacketHoldsTheAppUntilReleasedOrStepped()
        {
            var viewer = new SConsoleNetwork(SConsoleType.EDITOR);
            viewer.StartHost(27990, 10, true);
            var app = new SConsoleNetwork(SConsoleType.APPLICATION);
            bool accepted = false;
            // |= keeps the flag true once ACCEPTED has been seen, whatever event follows.
            viewer.delegateOnNetwokrEvent = e => accepted |= e == SPluginsNetwork.NetworkEventType.ACCEPTED;
            app.StartClient("127.0.0.1", viewer.GetSocketPort(), false);
            Pump(viewer, () => accepted);
            viewer.SendPreference(new PreferencesData { profileRefreshIntervalTimeS = 2.5f, skipStackFrameCount = 3 });
            // The app only applies the preference packet in its Update, so the condition calls it.
            Pump(viewer, () => { app.Update(); return app.profileRefreshIntervalTimeS == 2.5f; });
            // 3u because skipStackFrameCount is unsigned.
            Assert.Equal(3u, app.skipStackFrameCount);
            viewer.SendPause(new PauseData { isPause = true });
            // Gives the pause packet time to arrive before Update runs.
            System.Threading.Thread.Sleep(200);
            // Run on a task because a paused Update blocks; not finishing within 300 ms shows that
            // it is held.
            var held = System.Threading.Tasks.Task.Run(app.Update);
            Assert.False(held.Wait(300));
            // canStep lets the held Update finish once.
            viewer.SendPause(new PauseData { isPause = true, canStep = true });
            Assert.True(held.Wait(2000));
            // The next Update is held again, since the app is still paused.
            var next = System.Threading.Tasks.Task.Run(app.Update);
            Assert.False(next.Wait(300));
            // Unpausing releases the held Update.
            viewer.SendPause(new PauseData { isPause = false });
            Assert.True(next.Wait(2000));
            app.End();
            viewer.End();
        }

        [Fact]
        public void StartSceneSendsTheAppsLogsToTheConsoleTheSettingNames()
        {
            var viewer = new SConsoleNetwork(SConsoleType.EDITOR);
            var logs = new List<string>();
            viewer.delegateOnReceiveLog = l => logs.Add(l.logContent);
            viewer.StartHost(27960, 10, true);
            // Points the app's console setting at this viewer for the AppRun runs below.
            Environment.SetEnvironmentVariable("ELRANIX_CONSOLE", "127.0.0.1:" + viewer.GetSocketPort());
            try
            {
                // two runs one after another, each from its first frame (DCloud's first Start)
                for (int run = 1; run <= 2; run++)
                {
                    AppRun.Run("wait 1\nquit\n");
                    // Waits for the run-th copy of the line, so the second run must send its own
                    // copy from its first frame.
                    Pump(viewer, () => logs.FindAll(l => l == "#### Unity:  DCloud.HideUnityView!!!").Count == run);
                }
            }
            finally
            {
                // Cleared in finally, so later AppRun runs do not try to reach a closed viewer.
                Environment.SetEnvironmentVariable("ELRANIX_CONSOLE", null);
                viewer.End();
            }
        }

        [Fact]
        public void LocalModePassesThePacketsInProcess()
        {
            // local mode makes its own per-frame component, as host and client do
            var frames = GameObject.Find("RalneRiaRemoteConsole");
            // Removes a console object left by an earlier test, so StartLocal builds its own.
            if (frames) Object.DestroyImmediate(frames);
            SRemoteConsole.StartLocal();
            SRemoteConsole.RegisterUnityDebugLogCallback();
            var viewer = new SConsoleNetwork(SConsoleType.EDITOR);
            var logs = new List<LogData>();
            SystemInfoData system = null;
            ProfileInfoData profile = null;
            viewer.delegateOnReceiveLog = logs.Add;
            viewer.delegateOnReceiveSystemInfo = s => system = s;
            viewer.delegateOnReceiveProfileInfo = p => profile = p;
            viewer.StartLocal();
            // a paused frame (time scale 0, as at the first start) leaves the frame rate a number
            Time.timeScale = 0;
            Engine.Frame();
            Time.timeScale = 1;
            Debug.Log("local hello");
            // Waits for the log, the system info and a frame rate above zero, the last showing
            // that the paused frame did not break it.
            Pump(viewer, () => logs.Exists(l => l.logContent == "local hello") && system != null && profile?.framePerSecond > 0);
            Assert.Equal(SystemInfo.deviceModel, system.deviceModel);
            SRemoteConsole.ShoutDown();
            viewer.End();
        }
    
        [Fact]
        public void HostTakesTheNextPortAndSendsItsInformationToEachClient()
        {
            // Holds port 27970, so the host moves to 27971, the port the viewers dial.
            var busy = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 27970);
            busy.Start();
            SRemoteConsole.StartHost(27970);
            SRemoteConsole.RegistCommand("reset");
            var viewers = new List<SConsoleNetwork>();
            var got = new List<(SystemInfoData system, ProfileInfoData profile, string command)>();
            for (int i = 0; i < 2; i++)
            {
                var viewer = new SConsoleNetwork(SConsoleType.EDITOR);
                // Each viewer's delegates write only to its own slot n; each replaces the tuple
                // with one field updated.
                int n = got.Count;
                got.Add((null, null, null));
                viewer.delegateOnReceiveSystemInfo = s => got[n] = (s, got[n].profile, got[n].command);
                viewer.delegateOnReceiveProfileInfo = p => got[n] = (got[n].system, p, got[n].command);
                viewer.delegateOnReceiveRegistCommand = c => got[n] = (got[n].system, got[n].profile, c);
                viewer.StartClient("127.0.0.1", 27971, false);
                viewers.Add(viewer);
                // A viewer that connects after the command was registered still receives it, along
                // with the system and profile info.
                Pump(viewer, () => got[n].system != null && got[n].profile != null && got[n].command == "reset");
            }
            Assert.All(got, g => Assert.Equal(SystemInfo.deviceModel, g.system.deviceModel));
            Assert.True(got[1].profile.framePerSecond > 0);
            var logs = new List<string>();
            viewers.ForEach(v => v.delegateOnReceiveLog = l => { lock (logs) logs.Add(l.logContent); });
            SRemoteConsole.RegisterUnityDebugLogCallback();
            Debug.Log("to every client");
            // Viewer 1 is updated inside the condition so that both viewers read packets; a count
            // of 2 means each got the log.
            Pump(viewers[0], () => { viewers[1].Update(); return logs.FindAll(l => l == "to every client").Count == 2; });
            SRemoteConsole.ShoutDown();
            viewers.ForEach(v => v.End());
            busy.Stop();
        }
    }
}
