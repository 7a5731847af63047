/*
 * Lets buttons show or hide the single assigned control_object: activeObject turns it on and
 * disActiveObject turns it off, so the field must be set first.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;
using Vuforia;
using UnityEngine.UI;
using Galbevel.Common;
using LitJson;


/// <summary>
/// 一个控制某物体是否active的类，给按钮使用
/// </summary>
public class ActiveAndDisactiveObject : MonoBehaviour {
	public GameObject control_object;

	// Use this for initialization
	void Start () {
		
	}
	
	public void disActiveObject(){
		control_object.SetActive (false);
	}
	public void activeObject(){
		control_object.SetActive (true);
	}
}
