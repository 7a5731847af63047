using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;
using Vuforia;
using UnityEngine.UI;
using Galbevel.Common;
using LitJson;


/// <summary>
/// 点击退出的脚本
/// </summary>
public class ClickAndQuit : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}

	/// <summary>
	/// Button callback; Application.Quit has no effect in the editor.
	/// </summary>
	public void exitApplication(){
		Application.Quit ();
	}
}
