/*
 * Switches the screen to landscape with the status bar hidden two seconds after this component
 * starts. When it is disabled, it puts back portrait and a status bar visible over the content.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;
using Vuforia;
using UnityEngine.UI;
using Galbevel.Common;
using LitJson;


/// <summary>
///要在屏幕旋转的界面挂载此脚本
/// </summary>
public class GalbevelScreenOrientation : MonoBehaviour {

	public void OnDisable()
	{
        Screen.orientation = ScreenOrientation.Portrait;
		ApplicationChrome.statusBarState = ApplicationChrome.States.VisibleOverContent;//前两句话重置回竖屏布局
	}

	IEnumerator Start () 
    {
		// The two-second wait delays the rotation, so the screen stays in its current orientation
		// until it ends.
		yield return new WaitForSeconds(2);
        Screen.orientation = ScreenOrientation.LandscapeLeft;
        ApplicationChrome.statusBarState = ApplicationChrome.States.Hidden;//头两句话使得界面可以横屏

        yield return null;
        yield return null;
    }
	
    public void OnEnable()
    {
    }
}
