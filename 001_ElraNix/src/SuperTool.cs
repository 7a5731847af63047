using System;
using UnityEngine;


public class MessageEventArgs: EventArgs {
	public AndroidJavaObject pwebview;
	public string msg;
	public  MessageEventArgs(AndroidJavaObject pwebview,string msg){
		this.pwebview=pwebview;
		this.msg=msg;
	}
}
public class SuperTool : MonoBehaviour {

	#if UNITY_ANDROID
	static AndroidJavaClass ajc = new AndroidJavaClass("com.ralvovik.tool.SuperTool");
	#endif

	public static void _init(){
		Debug.Log ("### ###   unity SuperTool  _init");

		GameObject go =new GameObject("SuperToolManager");
		go.AddComponent<SuperTool> ();
	}

	public void receivemessage(string msg){
		Debug.Log ("### ###   unity SuperTool   receivemessage   msg=" + msg);

		#if UNITY_ANDROID
		AndroidJavaObject obj=ajc.CallStatic<AndroidJavaObject>("PopMsg");
		while( obj!=null){
			AndroidJavaObject pwebview=obj.Get<AndroidJavaObject>("pwebview");
			string msge = obj.Get<string>("msg");
			if (OnAnyReceiveMessage != null) {
				Debug.Log ("### ### unity event SuperTool.OnAnyReceiveMessage    ");					
				OnAnyReceiveMessage (this, new MessageEventArgs (pwebview, msge));
			}
			obj=ajc.CallStatic<AndroidJavaObject>("PopMsg");
		}
		#endif
	}
    /// <summary>
    /// 事件   MessageEventArgs有两个参数pwebview，msg
    /// </summary>
    public static event EventHandler<MessageEventArgs> OnAnyReceiveMessage;



	public static void ShowUnityView(){
		Debug.Log ("### ### unity SuperTool.ShowUnityView    ");
		#if UNITY_ANDROID
		ajc.CallStatic("ShowUnityView");
		#endif
	}

	public static void ShowDCloudView(){
		Debug.Log ("### ### unity SuperTool.ShowDCloudView    ");
		#if UNITY_ANDROID
		ajc.CallStatic("ShowDCloudView");
		#endif
	}

	/// <summary>
	/// 向pwebview中发送js执行
	/// </summary>
	/// <param name="pWebview">P webview.</param>
	/// <param name="js">Js.</param>
	public static void DcloudEvalJS(AndroidJavaObject pWebview, string js)
	{
		Debug.Log("### ### unity SuperTool DcloudEvalJS   js="+js);

		#if UNITY_ANDROID
		ajc.CallStatic("DcloudEvalJS",pWebview,js);
		#endif
	}
}
