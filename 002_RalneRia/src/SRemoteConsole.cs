/*
 * Static front end of the remote console. Each Start method makes sure a persistent game object
 * with RalneRiaRemoteConsoleComponent exists, builds a new application-side SConsoleNetwork, wires
 * its callbacks to private handlers that forward to the public delegates, and starts it in local,
 * host or client mode. Log calls, command registration and skip settings all go to that one
 * network object and do nothing while it is null, so a Start method must run first. The component
 * calls Update each frame, which sends profile samples on an interval and pumps the network;
 * ShoutDown ends the network and drops it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Profiling;

namespace RalneRia
{

    /// <summary>
    /// リモート コンソールクラス.
    /// </summary>
    public static class SRemoteConsole
    {
		/// <summary>
		/// Skip count passed by the direct calls Log, LogWarning, LogError and LogException.
		/// </summary>
		private const int DEFAULT_SKIP_STACK_FRAME_COUNT = 2;
		/// <summary>
		/// Skip count passed by _HandleOnLog, which runs from Unity's log callback rather than from
		/// a direct call.
		/// </summary>
		private const int DEFAULT_SKIP_STACK_FRAME_COUNT_ON_CALLBACK = 5;

		/// <summary>
		/// コンソールネットワーク
		/// </summary>
		private static SConsoleNetwork _consoleNetwork = null;

        /// <summary>
        /// リモートコンソールネットワークタイプ
        /// </summary>
        public static SConsoleNetworkType consoleNetworkType = SConsoleNetworkType.LOCAL;

        /// <summary>
        /// コマンドリスト
        /// 新規接続時に再送信するために保存する
        /// </summary>
        private static List<string> _commandList = new List<string>();

        /// <summary>
        /// リモートコンソール用のゲームオブジェクト
        /// </summary>
        private static GameObject _remoteConsoleGameObject = null;

        /// <summary>
        /// Local環境でスタートする
        /// </summary>
        public static void StartLocal()
        {
            // Runs before the network is built so that the per-frame Update driver exists;
            // StartLocal, StartHost and StartClient each begin this way.
            _CheckRalneRiaRemoteConsoleGameObject();

            consoleNetworkType = SConsoleNetworkType.LOCAL;

            // Replaces any previous network object without calling End on it; only ShoutDown ends
            // one.
            _consoleNetwork = new SConsoleNetwork(SConsoleType.APPLICATION);

            // Handlers are assigned before StartLocal is called. Unlike host and client mode,
            // local mode assigns no delegateOnNetworkMessage.
            _consoleNetwork.delegateOnReceiveCommand = _HandleOnReceiveCommand;
            _consoleNetwork.delegateOnNetwokrEvent = _HandleOnNetworkEvent;
            _consoleNetwork.delegateOnSendLog = _HandleOnSendLog;

            _consoleNetwork.StartLocal();
        }

        /// <summary>
        /// Host環境でスタートする
        /// </summary>
        /// <param name="connectPort_">Port.</param>
        public static void StartHost(int connectPort_ = SConsoleNetworkUtil.DEFAULT_PORT, bool autoIncrementPort_ = true)
        {

            _CheckRalneRiaRemoteConsoleGameObject();

            // REMOTE is used for both host and client; only StartLocal sets LOCAL.
            consoleNetworkType = SConsoleNetworkType.REMOTE;

            _consoleNetwork = new SConsoleNetwork(SConsoleType.APPLICATION);

            _consoleNetwork.delegateOnReceiveCommand = _HandleOnReceiveCommand;
            _consoleNetwork.delegateOnNetwokrEvent = _HandleOnNetworkEvent;
            _consoleNetwork.delegateOnSendLog = _HandleOnSendLog;
            _consoleNetwork.delegateOnNetworkMessage = _HandleOnNetwokrMessage;

            // The connection cap here is always DEFAULT_MAX_CONNECTION; only the port and the
            // auto-increment flag come from the caller.
            _consoleNetwork.StartHost(connectPort_, SConsoleNetworkUtil.DEFAULT_MAX_CONNECTION, autoIncrementPort_);
        }

        /// <summary>
        /// クライアント環境でスタートする
        /// </summary>
        /// <param name="hostIP_">Host IP.</param>
        /// <param name="connectPort_">Port.</param>
        public static void StartClient(string hostIP_, int connectPort_ = SConsoleNetworkUtil.DEFAULT_PORT)
        {

            _CheckRalneRiaRemoteConsoleGameObject();

            consoleNetworkType = SConsoleNetworkType.REMOTE;

            _consoleNetwork = new SConsoleNetwork(SConsoleType.APPLICATION);

            _consoleNetwork.delegateOnReceiveCommand = _HandleOnReceiveCommand;
            _consoleNetwork.delegateOnNetwokrEvent = _HandleOnNetworkEvent;
            _consoleNetwork.delegateOnSendLog = _HandleOnSendLog;
            _consoleNetwork.delegateOnNetworkMessage = _HandleOnNetwokrMessage;

            // The third argument is fixed to true, so callers cannot change it through
            // StartClient.
            _consoleNetwork.StartClient(hostIP_, connectPort_, true);
        }

        /// <summary>
        /// シャットダウン
        /// </summary>
        public static void ShoutDown()
        {

            // Does nothing when no network exists, so a repeated call, or a call before any Start,
            // is a no-op. After this, logs, registration and Update do nothing until a Start
            // method runs again.
            if (null != _consoleNetwork)
            {
                _consoleNetwork.End();
                _consoleNetwork = null;
            }
        }

        /// <summary>
        /// RalneRiaRemoteConsoleゲームオブジェクトの確認
        /// シーン内に RalneRiaRemoteConsoleコンポーネントがあればそれを使用し、無ければ自動で追加する
        /// </summary>
		private static void _CheckRalneRiaRemoteConsoleGameObject()
        {

            // Looks up or creates the object only when none is stored. Because GameObject
            // overloads ==, a stored object that has since been destroyed also counts as null and
            // is replaced.
            if (null == _remoteConsoleGameObject)
            {

                // An existing component anywhere in the loaded scenes is reused, so a component
                // placed in a scene avoids creating a second driver.
                RalneRiaRemoteConsoleComponent triggerComponenet = GameObject.FindObjectOfType(typeof(RalneRiaRemoteConsoleComponent)) as RalneRiaRemoteConsoleComponent;

                if (null != triggerComponenet)
                {
                    _remoteConsoleGameObject = triggerComponenet.gameObject;
                }

                // Reached only when no component was found; a new object is made and given a fresh
                // component.
                if (null == _remoteConsoleGameObject)
                {
                    _remoteConsoleGameObject = new GameObject("RalneRiaRemoteConsole");
                    triggerComponenet = _remoteConsoleGameObject.AddComponent<RalneRiaRemoteConsoleComponent>();
                }

                if (null != triggerComponenet)
                {
                    // Links quit handling to ShoutDown, so on quit the network is ended before the
                    // component destroys its object.
                    triggerComponenet.delegateOnTerminate = ShoutDown;
                }

                // Keeps the driver alive across scene loads, so Update keeps running after a scene
                // change.
                GameObject.DontDestroyOnLoad(_remoteConsoleGameObject);
            }
        }

        /// <summary>
        /// Unityのメインスレッドで動くDebugLogのコールバックを使用リスナーを登録する
        /// </summary>
        public static void RegisterUnityDebugLogCallback()
        {
            // Only Unity logs raised while a network exists reach it, because _HandleOnLog drops
            // everything while _consoleNetwork is null.
            Application.RegisterLogCallback(_HandleOnLog);
        }


        /// <summary>
        /// Unityの別スレッドで動くDebugLogのコールバックを使用リスナーを登録する
        /// </summary>
        public static void RegisterUnityDebugLogCallbackThreaded()
        {

            // Uses the same handler as the main-thread version, so _HandleOnLog and HandleLog can
            // then run off the main thread.
            Application.RegisterLogCallbackThreaded(_HandleOnLog);
        }

        /// <summary>
        /// コマンドの追加
        /// </summary>
        /// <param name="command_">コマンド</param>
        public static void RegistCommand(string command_)
        {

            // Commands registered before a Start method are neither sent nor remembered. After a
            // Start, the command is sent at once and kept in _commandList so that
            // _HandleOnNetworkEvent can resend it to each new connection; registering the same
            // command twice stores and resends it twice.
            if (null != _consoleNetwork)
            {
                _consoleNetwork.SendRegistCommand(command_);
                _commandList.Add(command_);
            }
        }

        /// <summary>
        /// スタックトレースの呼び出し元情報をスキップ
        /// </summary>
        /// <param name="skipFrameCount_">スキップするフレーム数</param>
        public static void SkipStackFrameCount(int skipFrameCount_)
        {

            // Ignored while no network exists, and each Start builds a new network, so the setting
            // must be made again after every Start. The int is cast to uint unchecked, so -1
            // becomes 4294967295.
            if (null != _consoleNetwork)
            {
                _consoleNetwork.skipStackFrameCount = (uint)skipFrameCount_;
            }
        }

        /// <summary>
        /// UnityEngineのDebugLogCallback内の
        /// スタックトレースの呼び出し元情報をスキップ
        /// </summary>
        /// <param name="skipFrameCount_">スキップするフレーム数</param>
        public static void SkipStackFrameCountOnUnityDebugLogCallback(int skipFrameCount_)
        {

            // Same rules as SkipStackFrameCount: ignored with no network, lost on the next Start,
            // and the unchecked cast wraps negative values.
            if (null != _consoleNetwork)
            {
                _consoleNetwork.skipStackFrameCountOnUnityDebugLogCallback = (uint)skipFrameCount_;
            }

        }

        /// <summary>
        /// ログハンドリング.
        /// Unityのコールバック
        /// </summary>
        /// <param name="condition_">ログ内容.</param>
        /// <param name="stackTrace_">スタックトレース.</param>
		private static void _HandleOnLog(string condition_, string stackTrace_, LogType type_)
        {
            
            // Logs that Unity delivers before any Start or after ShoutDown are dropped here.
            if (null == _consoleNetwork)
            {
                return;
            }

            // Passes the larger callback skip count and type_ exactly as Unity supplied it,
            // including Assert and Exception.
            _consoleNetwork.HandleLog(type_, condition_, stackTrace_, DEFAULT_SKIP_STACK_FRAME_COUNT_ON_CALLBACK);
        }

        /// <summary>
        /// ログ(Log)の送信.
        /// </summary>
        /// <param name="logMessage_">ログ内容.</param>
        public static void Log(string logMessage_)
        {

            if (null != _consoleNetwork)
            {
                // The context argument is null here; the overloads that take context_ pass the
                // caller's object in the same position.
                _consoleNetwork.SendLog(LogType.Log, logMessage_, DEFAULT_SKIP_STACK_FRAME_COUNT, null);
            }
        }

        /// <summary>
        /// ログ(Warning)の送信.
        /// </summary>
        /// <param name="logMessage_">ログ内容.</param>        
        public static void LogWarning(string logMessage_)
        {

            if (null != _consoleNetwork)
            {
                _consoleNetwork.SendLog(LogType.Warning, logMessage_, DEFAULT_SKIP_STACK_FRAME_COUNT, null);
            }
        }

        /// <summary>
        /// ログ(Error)の送信.
        /// </summary>
        /// <param name="logMessage_">ログ内容.</param>        
        public static void LogError(string logMessage_)
        {

            if (null != _consoleNetwork)
            {
                _consoleNetwork.SendLog(LogType.Error, logMessage_, DEFAULT_SKIP_STACK_FRAME_COUNT, null);
            }
        }
        /// <summary>
        /// ログ(Exception)の送信.
        /// </summary>
        /// <param name="exception_">Exception</param>
        public static void LogException(Exception exception_)
        {

            if (null != _consoleNetwork)
            {
                // Exceptions go through SendException rather than SendLog, with the same skip
                // count as the other direct calls.
                _consoleNetwork.SendException(exception_, DEFAULT_SKIP_STACK_FRAME_COUNT, null);
            }
        }

        /// <summary>
        /// ログ(Log)の送信.
        /// </summary>
        /// <param name="logMessage_">ログ内容.</param>
        /// <param name="context_">ログ主UnityObject</param>
        public static void Log(string logMessage_, UnityEngine.Object context_)
        {

            if (null != _consoleNetwork)
            {
                _consoleNetwork.SendLog(LogType.Log, logMessage_, DEFAULT_SKIP_STACK_FRAME_COUNT, context_);
            }
        }

        /// <summary>
        /// ログ(Warning)の送信.
        /// </summary>
        /// <param name="logMessage_">ログ内容.</param>
        public static void LogWarning(string logMessage_, UnityEngine.Object context_)
        {

            if (null != _consoleNetwork)
            {
                _consoleNetwork.SendLog(LogType.Warning, logMessage_, DEFAULT_SKIP_STACK_FRAME_COUNT, context_);
            }
        }

        /// <summary>
        /// ログ(Error)の送信.
        /// </summary>
        /// <param name="logMessage_">ログ内容.</param>        
        public static void LogError(string logMessage_, UnityEngine.Object context_)
        {

            if (null != _consoleNetwork)
            {
                _consoleNetwork.SendLog(LogType.Error, logMessage_, DEFAULT_SKIP_STACK_FRAME_COUNT, context_);
            }
        }
        /// <summary>
        /// ログ(Exception)の送信.
        /// </summary>
        /// <param name="exception_">Exception</param>
        public static void LogException(Exception exception_, UnityEngine.Object context_)
        {

            if (null != _consoleNetwork)
            {
                _consoleNetwork.SendException(exception_, DEFAULT_SKIP_STACK_FRAME_COUNT, context_);
            }
        }

        /// <summary>
        /// フレーム毎の更新.
        /// </summary>
        public static void Update()
        {

            // An exception from the profiling step or the network pump is passed to
            // RemoteConsoleLog.Exception instead of escaping to the component's Update; it is
            // reported only if that delegate is set.
            try
            {

                if (null != _consoleNetwork)
                {

                    // deltaTime is scaled by timeScale, so dividing undoes the scaling. Example: a
                    // real 1/60 s frame at timeScale 0.5 gives deltaTime 1/120, and 0.5 / (1/120)
                    // = 60. A paused frame (timeScale 0) has no rate to add.
                    if (0.0f < Time.timeScale)
                    {
                        _accumulateTimeS += Time.timeScale / Time.deltaTime;
                    }
                    // Counts every frame, paused ones too. Neither total is reset, so the value
                    // sent is the mean of per-frame rates since counting began. For example, three
                    // frames at 60 and one paused frame give 180 / 4 = 45.
                    _frameCount++;

                    // _lastSendProfileTimeS starts at 0, so the first send comes once realtime
                    // passes the interval.
                    // The comparison is strict. With an interval of 0, a profile goes out on every
                    // frame where realtime has advanced.
                    if ((_lastSendProfileTimeS + _consoleNetwork.profileRefreshIntervalTimeS) < Time.realtimeSinceStartup)
                    {

                        // Stored before sending, so the next interval is measured from this frame.
                        _lastSendProfileTimeS = Time.realtimeSinceStartup;

                        ProfileInfoData profileInfoData = new ProfileInfoData();
                        // _frameCount was incremented just above, so it is at least 1 here and the
                        // division is never by zero.
                        profileInfoData.framePerSecond = _accumulateTimeS / _frameCount;
                        // Read at the moment of sending, not averaged like the frame rate.
                        profileInfoData.usedHeapSize = Profiler.usedHeapSize;

                        _consoleNetwork.SendProfileInfo(profileInfoData);
                    }

                    // The network is pumped on every frame while it exists, after any profile send
                    // for that frame.
                    _consoleNetwork.Update();
                }
            }
            catch (Exception exception)
            {
                RemoteConsoleLog.Exception(exception);
            }
        }

        /// <summary>
        /// コマンド受信イベントデリゲート
        /// </summary>
        public static Action<string> delegateOnReceiveCommand { get; set; }

        /// <summary>
        /// ログを出力した際に受け取るイベント
        /// </summary>
        public static Action<LogData> delegateOnSendLog { get; set; }

        /// <summary>
        /// ネットワークメッセージハンドリング
        /// </summary>
        public static Action<LogType, string> delegateOnNetworkMessage { get; set; }

        /// <summary>
        /// コマンド受信ハンドリング
        /// </summary>
        /// <param name="command_">コマンド.</param>
        private static void _HandleOnReceiveCommand(string command_)
        {

            // The property is read at call time, so delegateOnReceiveCommand can be set or
            // replaced after Start without rewiring the network.
            if (null != delegateOnReceiveCommand)
            {
                delegateOnReceiveCommand(command_);
            }
        }

        /// <summary>
        /// ネットワークイベントハンドリング
        /// </summary>
        /// <param name="eventType_">イベントタイプ.</param>
		private static void _HandleOnNetworkEvent(SPluginsNetwork.NetworkEventType eventType_)
        {

            // Only CONNECTION_SUCCESS, ACCEPTED and OPEN_LOCAL trigger a resend; every other event
            // type passes through the switch with no action.
            switch (eventType_)
            {

                case SPluginsNetwork.NetworkEventType.CONNECTION_SUCCESS:
                case SPluginsNetwork.NetworkEventType.ACCEPTED:
                case SPluginsNetwork.NetworkEventType.OPEN_LOCAL:
                    if (null != _consoleNetwork)
                    {
                        // System info goes first, then every command registered so far in
                        // registration order, so a newly connected peer receives the full command
                        // set.
                        _consoleNetwork.SendSystemInfo();

                        foreach (string command in _commandList)
                        {
                            _consoleNetwork.SendRegistCommand(command);
                        }
                    }

                    break;
            }
        }

        /// <summary>
        /// ネットワークメッセージハンドリング
        /// </summary>
        /// <param name="logType_">ログタイプ.</param>
        /// <param name="log_">メッセージ.</param>
        private static void _HandleOnNetwokrMessage(LogType logType_, string log_)
        {

            // Only host and client mode wire this handler, so in local mode
            // delegateOnNetworkMessage is never reached through it.
            if (null != delegateOnNetworkMessage)
            {
                delegateOnNetworkMessage(logType_, log_);
            }
        }

        /// <summary>
        /// ログ送信ハンドリング
        /// </summary>
        /// <param name="logData_">ログデータ.</param>
        private static void _HandleOnSendLog(LogData logData_)
        {

            // Forwards each LogData the network reports to delegateOnSendLog when one is set; all
            // three Start modes wire this handler.
            if (null != delegateOnSendLog)
            {
                delegateOnSendLog(logData_);
            }
        }

        /// <summary>
        /// 前回のプロファイル通知時間
        /// </summary>
        private static float _lastSendProfileTimeS { get; set; }
        /// <summary>
        /// Frame count and summed per-frame rate behind the average in Update. Both are static and
        /// never cleared, so they carry over across ShoutDown and a new Start.
        /// </summary>
        static int _frameCount = 0;
        static float _accumulateTimeS = 0.0f;

        /// <summary>
        /// シャットダウンされたかチェック.
        /// </summary>
        /// <returns><c>true</c>, if shut down, <c>false</c> otherwise.</returns>
        public static bool IsShotDown()
        {
            // Reports true when no network exists, so both "before any Start" and "after
            // ShoutDown" count as shut down.
            return (null != _consoleNetwork) ? _consoleNetwork.IsShoutDown() : true;
        }

    }
}
