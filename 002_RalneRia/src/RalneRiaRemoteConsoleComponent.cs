/*
 * Unity component that calls SRemoteConsole.Update once per frame. When the application quits, it
 * runs the terminate callback and then destroys its own game object.
 */
using System;
using UnityEngine;

/// <summary>
/// リモートコンソールを使用するためのコンポーネント
/// </summary>
class RalneRiaRemoteConsoleComponent : MonoBehaviour
{
    public Action delegateOnTerminate { get; set; }

    void Update()
    {
        RalneRia.SRemoteConsole.Update();
    }

    void OnApplicationQuit()
    {
        if (null != delegateOnTerminate)
        {
            delegateOnTerminate();
        }
        GameObject.Destroy(this.gameObject);
    }
}
