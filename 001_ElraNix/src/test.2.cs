/*
 * Brings the Unity view forward and answers each SuperTool message by showing it in the sending
 * web view as a JavaScript alert.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class test : MonoBehaviour {
	public Text text;

	AndroidJavaObject ajo=null;

	// Use this for initialization
	void Start () {
		Debug.Log ("### test start");
		SuperTool.ShowUnityView ();

		SuperTool.OnAnyReceiveMessage += SuperTool_OnAnyReceiveMessage;
	}

	void SuperTool_OnAnyReceiveMessage (object sender, MessageEventArgs e)
	{
		Debug.Log ("### ####    事件   接收到 msg="+e.msg);
		// Backslashes are escaped first so that the backslashes added for quotes and line breaks
		// are not doubled; e.g. it's becomes it\'s. A null msg becomes an empty string.
		string safeMsg = (e.msg ?? "").Replace("\\", "\\\\").Replace("'", "\\'").Replace("\r", "\\r").Replace("\n", "\\n");
		string js="alert( '"+safeMsg+"' );";
		Debug.Log ("### ####    发送js    js="+js);
		SuperTool.DcloudEvalJS (e.pwebview, js);
	}

	public void ShowDcloud(){
		SuperTool.ShowDCloudView ();
	}

	public void sendjs(string js){
	}
	public void sendmsg(string msg){
	}

}
