using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using RalneRia;

public class RemoteDebug : MonoBehaviour
{
    private List<string> _systemMessageList = new List<string>();
    [SerializeField]
    public string hostIPAddress = "203.0.113.1";
    [SerializeField]
    public int port = 27889;

    void Awake()
    {

    }
    // Use this for initialization
    void Start()
    {
        // Connects to the host and port set in the inspector before any log or message callbacks
        // are registered.
        SRemoteConsole.StartClient(this.hostIPAddress, this.port);

        // rigister unityDebugLog callback 
        SRemoteConsole.RegisterUnityDebugLogCallback();
        // register network message callback

        SRemoteConsole.delegateOnNetworkMessage = HandleOnSystemMessage;
    }

    void Update()
    {
    }

    /// <summary>
    /// network message callback
    /// </summary>
    /// <param name="logType_"></param>
    /// <param name="message_"></param>
    void HandleOnSystemMessage(LogType logType_, string message_)
    {
        _systemMessageList.Add(message_);
    }

    void OnDestroy()
    {
        // Stops the remote console client together with this object.
        SRemoteConsole.ShoutDown();
    }
}
