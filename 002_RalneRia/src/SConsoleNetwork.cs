/*
 * Carries log, command, system info, profile, preference and pause packets between an application
 * and an editor console. In LOCAL mode it goes through the in-process LocalPacketMgr lists, and in
 * REMOTE mode through a socket server or client. Outgoing data is wrapped in a packet, written to
 * bytes and routed by _SendPacket according to the network type and console type. Incoming bytes
 * reach _DelegateOnReceive, which builds a packet from the leading type code; pause packets are
 * applied at once, and all others are queued until Update dispatches them to the public delegates.
 * Update must be called regularly: it also drains the local lists, sends a pending system info
 * request and, on a remote non-editor build, blocks the calling thread while paused.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SPluginsNetwork;
using System.Threading;

namespace RalneRia {
    /// <summary>
    /// SRC通信用ネットワーク
    /// </summary>
    public class SConsoleNetwork {
        /// プロフィール情報取得間隔秒数
        public float profileRefreshIntervalTimeS {
            // Set only from a received PREFERENCES packet in _ProcessPacket, so it reads 0 until
            // such a packet arrives.
            get;
            private set;
        }
        /// ネットワークタイプ
        public SConsoleNetworkType consoleNetworkType {
            // Starts as LOCAL from the constructor. StartHost and StartClient switch it to REMOTE
            // and StartLocal switches it back; _SendPacket routing and the pause behaviour both
            // depend on it.
            get;
            private set;
        }
        /// コマンド送信回数
        public int sendCommandCount {
            // StartHost and StartClient reset this to zero.
            get;
            private set;
        }

        /// <summary>
        /// Invoked from _ProcessPacket for LOG packets, so for queued packets it runs on whichever
        /// thread calls Update.
        /// </summary>
        public Action<LogData> delegateOnReceiveLog {
            get;
            set;
        }

        /// <summary>
        /// Receives the command string of each COMMAND packet dispatched by Update.
        /// </summary>
        internal Action<string> delegateOnReceiveCommand {
            get;
            set;
        }

        public Action<string> delegateOnReceiveRegistCommand {
            get;
            set;
        }

        /// <summary>
        /// Fires only for SYSTEM_INFO packets whose isRequest flag is false, that is, packets
        /// carrying data rather than asking for it.
        /// </summary>
        public Action<SystemInfoData> delegateOnReceiveSystemInfo {
            get;
            set;
        }

        public Action<ProfileInfoData> delegateOnReceiveProfileInfo {
            get;
            set;
        }

        /// <summary>
        /// Called by _DelegateOnNetworkEvent after it has cleared the pause state for connection
        /// events.
        /// </summary>
        public Action<NetworkEventType> delegateOnNetwokrEvent {
            get;
            set;
        }

        public Action<LogType, string> delegateOnNetworkMessage {
            get;
            set;
        }

        /// <summary>
        /// Receives the LogData of every log packet after it has been handed to _SendPacket,
        /// including in LOCAL mode.
        /// </summary>
        internal Action<LogData> delegateOnSendLog {
            get;
            set;
        }


        /// 呼び出すスタック数
        public uint skipStackFrameCount {
            // Added to the caller's skip count in SendLog before the stack trace is captured. A
            // PREFERENCES packet overwrites it.
            get;
            set;
        }

        /// Debug.Logコールバックにて呼び出すスタック数
        public uint skipStackFrameCountOnUnityDebugLogCallback {

            // Added to the skip count in HandleLog for every log type except Exception. A
            // PREFERENCES packet overwrites it.
            get;
            set;
        }

        /// ネットワーク
        private AsyncSocketServer _socketServer = null;

        /// ネットワーク
        private AsyncSocketClient _socketClient = null;

        /// 受信パケットリスト
        private List<AbstractPacket> _receivePacketList = new List<AbstractPacket> ();
        private Queue<AbstractPacket> _sendPacketQueue = new Queue<AbstractPacket> ();

        /// ポーズ中かどうか
        private volatile bool _isPause = false;

        /// 一歩進めるかどうか
        private volatile bool _canStep = false;

        /// エラーが発生したらポーズし、次の送信指令がなければ、ポーズしているか
        private bool _errorPause = false;

        /// コンソールタイプ
        private SConsoleType _consoleType = SConsoleType.APPLICATION;

        /// システム情報を送信するようにリクエストしているか
        private bool _requestSendSystemInfo = false;

        /// メインスレッドID
        private int _mainThreadID = -1;

        /// <summary>
        /// Last Time.realtimeSinceStartup read on the main thread; log packets built on other
        /// threads reuse it.
        /// </summary>
        private float _lastRealTimeSinceStartup = 0.0f;

        /// <summary>
        /// Last Time.frameCount read on the main thread, reused in the same way for logs from other
        /// threads.
        /// </summary>
        private int _lastFrameCount = 0;


        /// コンストラクタ.
        /// <param name="consoleType_">SRCコンソールタイプ.</param>
        public SConsoleNetwork (SConsoleType consoleType_)
        {
            _consoleType = consoleType_;
            consoleNetworkType = SConsoleNetworkType.LOCAL;//デフォルトローカル
            // Records the constructing thread as the main thread, so the instance must be created
            // on Unity's main thread for the time and frame caches to update.
            _mainThreadID = Thread.CurrentThread.ManagedThreadId;
        }

        /// LOCALに接続する
        /// <returns>void</returns>
        public void StartLocal ()
        {
            // Drops any system info request that has not yet been sent by Update.
            _requestSendSystemInfo = false;

            // OPEN_LOCAL does not clear the pause flag. Existing socket objects are left in place,
            // but _SendPacket ignores them while the type is LOCAL.
            _DelegateOnNetworkEvent (NetworkEventType.OPEN_LOCAL);

            consoleNetworkType = SConsoleNetworkType.LOCAL;
        }

        /// サーバーを立ち上げる.
        /// <param name="connectPort_">接続先ポート番号</param>
        /// <param name="maxConnection_">最大接続数</param>
        /// <param name="autoIncrementPort_">ポートが使用中なら、ポートを足していくか</param>
        /// <returns>void</returns>
        public void StartHost (int connectPort_ = SConsoleNetworkUtil.DEFAULT_PORT, int maxConnection_ = SConsoleNetworkUtil.DEFAULT_MAX_CONNECTION, bool autoIncrementPort_ = true)
        {
            _requestSendSystemInfo = false;

            // Set before the server starts so that any packet sent afterwards takes the socket
            // path in _SendPacket.
            consoleNetworkType = SConsoleNetworkType.REMOTE;

            _socketServer = new AsyncSocketServer ();
            // Callbacks are wired before StartServer so that events raised during startup already
            // reach this object.
            _socketServer.delegateOnReceive = this._DelegateOnReceive;
            _socketServer.delegateOnNetworkEvent = this._DelegateOnNetworkEvent;
            _socketServer.RegisterDelegateNetworkMessage (this._DelegateOnNetworkMessage);
            // The port is passed by ref, so StartServer can change it, for instance when
            // auto-increment picks another port. The caller's argument is a copy, so GetSocketPort
            // is the way to read the port actually used.
            _socketServer.StartServer (ref connectPort_, maxConnection_, autoIncrementPort_);

            //クライアントのシャットダウン
            if (null != _socketClient) {
                _socketClient.ShoutDown ();
                _socketClient = null;
            }

            sendCommandCount = 0;
        }

        /// クライアンを立ち上げる.
        /// <param name="_ipAdress">接続先IPアドレス</param>
        /// <param name="_port">接続先ポート番号</param>
        /// <param name="autoIncrementPort_">ポートが使用中なら、ポートを足していくか</param>
        /// <returns>void</returns>
        public void StartClient (string _ipAdress, int _port = SConsoleNetworkUtil.DEFAULT_PORT, bool autoIncrementPort_ = true)
        {
            _requestSendSystemInfo = false;

            consoleNetworkType = SConsoleNetworkType.REMOTE;

            // An existing client object is reused, and its delegates are reassigned on every call.
            if (null == _socketClient) {
                _socketClient = new AsyncSocketClient ();
            }
            _socketClient.delegateOnReceive = this._DelegateOnReceive;
            _socketClient.delegateOnNetworkEvent = this._DelegateOnNetworkEvent;
            _socketClient.RegisterDelegateNetworkMessage (this._DelegateOnNetworkMessage);
            _socketClient.ConnectServer (_ipAdress, _port, autoIncrementPort_);

            //サーバーのシャットダウン
            if (null != _socketServer) {
                _socketServer.ShoutDown ();
                _socketServer = null;
            }

            sendCommandCount = 0;
        }

        /// 終了する.
        /// <returns>void</returns>
        public void End ()
        {
            // Shuts down both roles. Afterwards IsShoutDown returns true and GetSocketPort returns
            // -1.
            if (null != _socketClient) {
                _socketClient.ShoutDown ();
                _socketClient = null;
            }

            if (null != _socketServer) {
                _socketServer.ShoutDown ();
                _socketServer = null;
            }
        }

        /// シャットダウンしたかどうかを取得する
        /// <returns>true: 接続しているsocketがシャットダウンしている</returns>
        public bool IsShoutDown ()
        {
            // The client is checked before the server. With neither socket present, such as in
            // LOCAL mode or after End, the result is true.
            if (null != _socketClient) {
                return _socketClient.IsShoutDown ();
            } else if (null != _socketServer) {
                return _socketServer.IsShoutDown ();
            } else {
                return true;
            }
        }

        /// 受信処理.
        /// <param name="_receiveByteArray">受信データ</param>
        /// <returns>void</returns>
        private void _DelegateOnReceive (byte[] _receiveByteArray)
        {
            // Null arrays are dropped silently.
            if (null != _receiveByteArray) {
                // The packet type is the Int32 in the first four bytes, in the machine's byte
                // order; an array shorter than four bytes makes BitConverter throw.
                AbstractPacket.Type type = (AbstractPacket.Type)BitConverter.ToInt32 (_receiveByteArray, 0);
                AbstractPacket packet = PacketFactory.Instance (type);
                // PacketFactory returning null, for example for an unrecognised type code, drops
                // the data.
                if (null != packet) {
                    packet.SetData (_receiveByteArray);
                    // Pause packets are applied on the receiving thread instead of being queued,
                    // because Update may be blocked in its pause loop and would never drain the
                    // queue; this is what lets a resume or a step arrive while paused.
                    if (AbstractPacket.Type.PAUSE == packet.type) {
                        _ProcessPacket (packet);
                    } else {
                        // Locked because receive callbacks can add packets while Update is
                        // iterating and clearing the same list.
                        lock (_receivePacketList) {
                            _receivePacketList.Add (packet);
                        }
                    }
                }
            }
        }

        private void _ProcessPacket (AbstractPacket packet_)
        {
            if (null != packet_) {
                // Read decodes the packet's buffer into its typed fields before the switch
                // inspects them. Types with no case are ignored.
                packet_.Read ();
                switch (packet_.type) {
                case AbstractPacket.Type.LOG:
                    LogPacket logPacket = packet_ as LogPacket;
                    if (null != logPacket && null != delegateOnReceiveLog) {
                        delegateOnReceiveLog (logPacket.data);
                    }
                    break;
                case AbstractPacket.Type.SYSTEM_LOG:
                    SystemLogPacket systemLogPacket = packet_ as SystemLogPacket;
                    if (null != systemLogPacket) {
                        // System log packets go straight to RemoteConsoleLog rather than to a
                        // delegate.
                        RemoteConsoleLog.Log (systemLogPacket.logType, systemLogPacket.log);
                    }
                    break;
                case AbstractPacket.Type.COMMAND:
                    CommandPacket commandPacket = packet_ as CommandPacket;
                    if (null != delegateOnReceiveCommand) {
                        delegateOnReceiveCommand (commandPacket.command);
                    }
                    break;
                case AbstractPacket.Type.REGIST_COMMAND:
                    RegistCommandPacket registCommandPacket = packet_ as RegistCommandPacket;
                    if (null != delegateOnReceiveRegistCommand) {
                        delegateOnReceiveRegistCommand (registCommandPacket.command);
                    }
                    break;
                case AbstractPacket.Type.SYSTEM_INFO:
                    SystemInfoPacket systemInfoPacket = packet_ as SystemInfoPacket;
                    if (!systemInfoPacket.isRequest) {
                        if (systemInfoPacket != null && null != delegateOnReceiveSystemInfo) {
                            delegateOnReceiveSystemInfo (systemInfoPacket.data);
                        }
                    }

                    break;
                case AbstractPacket.Type.PROFILE_INFO:
                    ProfileInfoPacket profileInfoPacket = packet_ as ProfileInfoPacket;
                    if (profileInfoPacket != null && null != delegateOnReceiveProfileInfo) {
                        delegateOnReceiveProfileInfo (profileInfoPacket.data);
                    }
                    break;
                case AbstractPacket.Type.PREFERENCES:
                    PreferencesPacket preferencesPacket = packet_ as PreferencesPacket;
                    if (null != preferencesPacket) {
                        // Preferences from the other side overwrite all three local settings at
                        // once.
                        profileRefreshIntervalTimeS = preferencesPacket.data.profileRefreshIntervalTimeS;
                        skipStackFrameCount = preferencesPacket.data.skipStackFrameCount;
                        skipStackFrameCountOnUnityDebugLogCallback = preferencesPacket.data.skipStackFrameCountOnUnityDebugLogCallback;
                    }
                    break;
                case AbstractPacket.Type.PAUSE:
                    PausePacket pausePacket = packet_ as PausePacket;
                    if (null != pausePacket) {
                        // The three pause flags are replaced together. _isPause and _canStep are
                        // volatile because they are written here, possibly from a socket thread,
                        // and polled in Update's wait loop.
                        _isPause = pausePacket.data.isPause;
                        _canStep = pausePacket.data.canStep;
                        _errorPause = pausePacket.data.errorPause;
                    }
                    break;
                }
            }
        }


        /// 例外の送信
        /// <param name="exception_">例外.</param>
        /// <param name="skipFrameCount_">スタック除外フレーム数.</param>
        /// <param name="context_">Objectコンテキスト.</param>
        public void SendException (Exception exception_, int skipFrameCount_, UnityEngine.Object context_)
        {
            {   //Unityログの送信
                LogPacket packet = new LogPacket ();
                packet.data.logType = LogType.Error;
                // Only the exception's message is sent as the content, always with type Error.
                packet.data.logContent = exception_.Message;
                packet.data.timeS = _GetRealTimeSinceStartup ();
                packet.data.frameCount = _GetFrameCount ();

                if (null != context_) {
                    packet.data.objectName = context_.name;
                    packet.data.objectInstanceID = context_.GetInstanceID ();
                }

                //スタックトレース作成
                System.Diagnostics.StackTrace stackTrack = new System.Diagnostics.StackTrace (exception_, true);
                // The trace is built from the exception's own frames, with file information,
                // rather than from the current call stack.
                _BuildStackTrace (stackTrack, ref packet.data);

                _SendLogPacket (packet);
            }

        }

        /// ログの送信
        /// <param name="logType_">ログタイプ.</param>
        /// <param name="logMessage_">ログメッセージ.</param>
        /// <param name="skipFrameCount_">スタック除外フレーム数.</param>
        /// <param name="context_">Objectコンテキスト.</param>
        public void SendLog (LogType logType_, string logMessage_, int skipFrameCount_, UnityEngine.Object context_)
        {
            {   //Unityログの送信
                LogPacket packet = new LogPacket ();

                packet.data.logType = logType_;
                packet.data.logContent = logMessage_;
                packet.data.timeS = _GetRealTimeSinceStartup ();
                packet.data.frameCount = _GetFrameCount ();

                // Example: a caller passing 1 with skipStackFrameCount 2 skips the first three
                // frames of the current stack.
                skipFrameCount_ += (int)skipStackFrameCount;

                if (null != context_) {
                    packet.data.objectName = context_.name;
                    packet.data.objectInstanceID = context_.GetInstanceID ();
                }

                //スタックトレース作成
                System.Diagnostics.StackTrace stackTrack = new System.Diagnostics.StackTrace (skipFrameCount_, true);
                _BuildStackTrace (stackTrack, ref packet.data);

                _SendLogPacket (packet);
            }
        }

        /// DebugLogCallback時のログの送信
        /// <param name="logType_">ログタイプ.</param>
        /// <param name="logMessage_">ログメッセージ.</param>
        /// <param name="callbackStack_">コールバックのスタックトレース.</param>
        /// <param name="skipFrameCount_">スタック除外フレーム数.</param>
        /// <returns>void</returns>
        public void HandleLog (LogType logType_, string logMessage_, string callbackStack_, int skipFrameCount_)
        {
            //Unityログの送信
            LogPacket packet = new LogPacket ();
            // Exception and Assert are both reported as Error, so the error-pause check in
            // _SendLogPacket also applies to them.
            packet.data.logType = logType_ == LogType.Exception || logType_ == LogType.Assert ? LogType.Error : logType_;
            packet.data.logContent = logMessage_;
            packet.data.timeS = _GetRealTimeSinceStartup ();
            packet.data.frameCount = _GetFrameCount ();

            if (logType_ == LogType.Exception) {
                // Exceptions use the stack string supplied by Unity's log callback, with nothing
                // skipped; other types capture the current thread's stack instead.
                packet.data.logStackTrace = _ReplaceStackBySkipFrameCount (callbackStack_, 0);
            } else {
                // The configured skip for Debug.Log callbacks is added only on this path.
                skipFrameCount_ += (int)skipStackFrameCountOnUnityDebugLogCallback;

                //スタックトレース作成
                System.Diagnostics.StackTrace stackTrack = new System.Diagnostics.StackTrace (skipFrameCount_, true);
                _BuildStackTrace (stackTrack, ref packet.data);
            }

            _SendLogPacket (packet);
        }

        private void _SendLogPacket (LogPacket logPacket_)
        {
            // The packet is sent first, then pausing is decided, and only then is
            // delegateOnSendLog notified.
            _SendPacket (logPacket_);

            //エラー発生時にポーズ
            if (SConsoleNetworkType.REMOTE == consoleNetworkType && !Application.isEditor) {
                if ((LogType.Error == logPacket_.data.logType || LogType.Exception == logPacket_.data.logType) && _errorPause) {
                    _isPause = true;
                }
            }

            if (null != delegateOnSendLog) {
                delegateOnSendLog (logPacket_.data);
            }

        }

        /// スタックトレース構築
        /// <param name="stackTrack_">スタックトレース</param>
        /// <param name="logData_">ログデータ</param>
        private void _BuildStackTrace (System.Diagnostics.StackTrace stackTrack_, ref LogData logData_)
        {
            System.Text.StringBuilder buf = new System.Text.StringBuilder ();
            for (int i = 0; i < stackTrack_.FrameCount; i++) {
                System.Diagnostics.StackFrame frame = stackTrack_.GetFrame (i);
                System.Reflection.MethodBase method = frame.GetMethod ();
                // Frames with no method or no reflected type are left out entirely.
                if (null != method) {
                    System.Type type = method.ReflectedType;
                    if (null != type) {
                        buf.Append (type.Name);
                        buf.Append (':');
                        buf.Append (method.Name);
                        buf.Append ('(');
                        System.Reflection.ParameterInfo[] paramms = method.GetParameters ();
                        for (int j = 0; j < paramms.Length; j++) {
                            if (0 != j) {
                                buf.Append (", ");
                            }
                            buf.Append (paramms [j].ParameterType.Name);
                        }
                        buf.Append (") (at ");
                        string fileName = frame.GetFileName ();
                        // Without file information the path is omitted and GetFileLineNumber
                        // yields 0, giving "(at :0)".
                        if (!string.IsNullOrEmpty (fileName)) {
                            // Everything before the first "Assets" is cut, so paths show relative
                            // to the project's Assets folder.
                            if (fileName.Contains ("Assets")) {
                                buf.Append (fileName.Substring (fileName.IndexOf ("Assets")));
                            } else {
                                buf.Append (fileName);
                            }

                        }
                        buf.Append (':');
                        buf.Append (frame.GetFileLineNumber ());
                        buf.Append (')');
                        buf.Append ('\n');
                    }
                }
            }
            logData_.logStackTrace = buf.ToString ();
        }

        private string _ReplaceStackBySkipFrameCount (string stack_, int skipFrameCount_)
        {
            //ゴミが末尾にあれば削除
            stack_.TrimEnd ('\n', '\r');

            // Splitting on both characters turns each CRLF into two entries, one of them empty.
            // The skip count therefore counts raw entries, empty ones included.
            string[] stackLines = stack_.Split ('\n', '\r');
            // Each remaining non-empty line is re-emitted with AppendLine. Example with skip 0:
            // "A\r\nB" splits into "A", "" and "B" and becomes "A" and "B" each followed by a
            // newline. When there are no more entries than the skip count, the input is returned
            // unchanged.
            if (stackLines.Length > skipFrameCount_) {
                System.Text.StringBuilder buf = new System.Text.StringBuilder ();
                for (int i = skipFrameCount_; i < stackLines.Length; i++) {
                    if (!string.IsNullOrEmpty (stackLines [i])) {
                        buf.AppendLine (stackLines [i]);
                    }
                }
                return buf.ToString ();

            } else {
                return stack_;
            }
        }

        /// コマンドの送信
        /// <param name="command_">送信コマンド.</param>
        /// <returns>void</returns>
        public void SendCommand (string command_)
        {
            // Commands are sent through the same routing as logs, so in LOCAL mode they reach the
            // opposite console type's list.
            CommandPacket packet = new CommandPacket ();
            packet.command = command_;
            _SendPacket (packet);
        }

        /// コマンド登録の送信
        /// <param name="command_">送信コマンド.</param>
        /// <returns>void</returns>
        public void SendRegistCommand (string command_)
        {
            RegistCommandPacket packet = new RegistCommandPacket ();
            packet.command = command_;
            _SendPacket (packet);
        }

        /// パケットの送信
        /// <param name="packet_">送信パケット</param>
        /// <returns>void</returns>
        private void _SendPacket (AbstractPacket packet_)
        {
            if (null != packet_) {
                // Write serialises the packet into byteArrayBuffer, which both routing branches
                // then send.
                packet_.Write ();
                // In LOCAL mode an application writes to the application list and an editor to the
                // editor list; each side reads the other's list in Update.
                if (SConsoleNetworkType.LOCAL == consoleNetworkType) {
                    switch (_consoleType) {
                    case SConsoleType.APPLICATION:
                        LocalPacketMgr.Instance.AddApplicationPacket (packet_.byteArrayBuffer);
                        break;
                    case SConsoleType.EDITOR:
                        LocalPacketMgr.Instance.AddEditorPacket (packet_.byteArrayBuffer);
                        break;
                    }
                } else {
                    // A server broadcasts to all its clients, and a client sends to its server.
                    // With no socket at all, the packet is dropped.
                    if (null != _socketServer) {
                        _socketServer.SendToAllClients (packet_.byteArrayBuffer, packet_.packetSize);
                    } else if (null != _socketClient) {
                        _socketClient.SendToServer (packet_.byteArrayBuffer, packet_.packetSize);
                    }
                }
            }
        }

        /// 更新
        /// <returns>void</returns>
        public void Update ()
        {
            // A pending system info packet is sent before any pause wait, so a request still goes
            // out while paused.
            _UpdateCheckSendSystemInfo ();

            // While paused, the calling thread sleeps in 1 ms steps until a pause packet or
            // connection event clears _isPause. A step request is consumed and lets just this one
            // call continue, so the next Update blocks again.
            if (_isPause && SConsoleNetworkType.REMOTE == consoleNetworkType && !Application.isEditor) {
                while (_isPause) {
                    if (_canStep) {
                        _canStep = false;
                        break;
                    }
                    Thread.Sleep (1);
                }
            }

            // Each console type consumes the list filled by the other type.
            switch (_consoleType) {
            case SConsoleType.APPLICATION:
                foreach (byte[] byteArray in LocalPacketMgr.Instance.editorByteArrayList) {
                    _DelegateOnReceive (byteArray);
                }
                // Cleared after processing so that each local packet is handled once.
                LocalPacketMgr.Instance.ClearEditorPacket ();
                break;
            case SConsoleType.EDITOR:
                lock (LocalPacketMgr.Instance.applicationByteArrayList) {
                    foreach (byte[] byteArray in LocalPacketMgr.Instance.applicationByteArrayList) {
                        _DelegateOnReceive (byteArray);
                    }
                }
                LocalPacketMgr.Instance.ClearApplicationPacket ();
                break;
            }

            // All queued packets are dispatched under the lock. If a handler throws, the exception
            // is logged and the rest of the batch is lost, because Clear still runs.
            lock (_receivePacketList) {
                try {
                    foreach (AbstractPacket packet in _receivePacketList) {
                        _ProcessPacket (packet);
                    }
                } catch (Exception err) {
                    RemoteConsoleLog.Exception (err);
                }
                _receivePacketList.Clear ();
            }

        }


        /// システム情報を送信する
        /// <returns>void</returns>
        public void SendSystemInfo ()
        {
            // Only sets a flag; the packet is built and sent by the next Update, so SystemInfo is
            // read there.
            _requestSendSystemInfo = true;
        }

        /// ポートを取得する
        /// <returns>ポート番号</returns>
        public int GetSocketPort ()
        {
            // Returns -1 when neither a server nor a client exists.
            if (null != _socketServer) {
                return _socketServer.port;
            } else if (null != _socketClient) {
                return _socketClient.port;
            }
            return -1;
        }

        /// システム情報の送信を確認し更新
        /// <returns>void</returns>
        private void _UpdateCheckSendSystemInfo ()
        {
            // One packet is sent per request, and the flag is cleared afterwards, so repeated
            // requests before an Update collapse into one.
            if (_requestSendSystemInfo) {
                SystemInfoPacket packet = new SystemInfoPacket ();
                // isRequest false marks the packet as carrying data, which is what the receiving
                // side's _ProcessPacket forwards to its delegate.
                packet.isRequest = false;

                packet.data.operatingSystem = SystemInfo.operatingSystem;
                packet.data.deviceModel = SystemInfo.deviceModel;
                packet.data.systemMemorySize = SystemInfo.systemMemorySize;
                packet.data.processorCount = SystemInfo.processorCount;
                packet.data.graphicsDeviceName = SystemInfo.graphicsDeviceName;
                packet.data.graphicsMemorySize = SystemInfo.graphicsMemorySize;
                packet.data.maxTextureSize = SystemInfo.maxTextureSize;

                packet.data.isDevelopmentBuild = Debug.isDebugBuild;

                _SendPacket (packet);

                _requestSendSystemInfo = false;
            }
        }

        /// プロフィール情報を送信する
        /// <return>void</return>
        public void SendProfileInfo (ProfileInfoData profileData_)
        {
            ProfileInfoPacket packet = new ProfileInfoPacket ();
            packet.data = profileData_;
            _SendPacket (packet);
        }

        /// 設定情報を送信する
        /// <return>void</return>
        public void SendPreference (PreferencesData preferencesData_)
        {
            PreferencesPacket packet = new PreferencesPacket ();
            packet.data = preferencesData_;
            _SendPacket (packet);
        }

        /// ポーズ情報を送信する
        /// <return>void</return>
        public void SendPause (PauseData pauseData_)
        {
            // Pause data is sent only in REMOTE mode; in LOCAL mode the call does nothing.
            if (consoleNetworkType == SConsoleNetworkType.REMOTE) {
                PausePacket packet = new PausePacket ();
                packet.data = pauseData_;
                _SendPacket (packet);
            }
        }


        private void _DelegateOnNetworkMessage (LogType logType_, string log_)
        {
            if (null != delegateOnNetworkMessage) {
                delegateOnNetworkMessage (logType_, log_);
            }
        }

        private void _DelegateOnNetworkEvent (NetworkEventType _eventType)
        {
            // Accepting, connecting or disconnecting clears the pause, so a change of connection
            // cannot leave Update blocked.
            if (NetworkEventType.ACCEPTED == _eventType
                || NetworkEventType.CONNECTION_SUCCESS == _eventType
                || NetworkEventType.DISCONNECTED == _eventType) {
                _isPause = false;
            }

            if (null != delegateOnNetwokrEvent) {
                delegateOnNetwokrEvent (_eventType);
            }
        }


        private float _GetRealTimeSinceStartup ()
        {
            // Unity's Time values are read only on the main thread. Calls from other threads get
            // the value cached by the last main-thread call, which is 0 before any such call.
            if (Thread.CurrentThread.ManagedThreadId == _mainThreadID) {
                _lastRealTimeSinceStartup = Time.realtimeSinceStartup;
                return _lastRealTimeSinceStartup;
            } else {
                return _lastRealTimeSinceStartup;
            }
        }

        private int _GetFrameCount ()
        {
            // Frame count follows the same rule: it is refreshed on the main thread and cached for
            // other threads, starting at 0.
            if (Thread.CurrentThread.ManagedThreadId == _mainThreadID) {
                _lastFrameCount = Time.frameCount;
                return _lastFrameCount;
            } else {
                return _lastFrameCount;
            }
        }
    }
}
