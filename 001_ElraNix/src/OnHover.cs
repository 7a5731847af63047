/*
 * Drives a hover effect on a delete button: pointer enter sets the shared
 * StaticFunctionList.mTouchState to HoverOnDeleteButton and plays the named DOTween animation
 * forward on each object in objs, and pointer exit plays it backwards. The reset of the touch
 * state to Null waits until the end of the frame, so code running later in the same frame still
 * sees the hover state.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening; 
using System.Collections;
using System.Collections.Generic;

public class OnHover : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{

    public List<GameObject> objs;

    public string _delete_animation = "deletescale";

    // Use this for initialization
    void Start()
    {

    }
	
    // Update is called once per frame
    void Update ()
    {
		
	}



    /// <summary>
    /// 当鼠标滑过该对象时调用
    /// </summary>
    private void onHoverFunction() {
        
    }

    /// <summary>
    /// 鼠标进入该物体时调用
    /// </summary>
    /// <param name="eventData"></param>
    public void OnPointerEnter(PointerEventData eventData)
    {
        StaticFunctionList.mTouchState = StaticFunctionList.TouchState.HoverOnDeleteButton;
        foreach(GameObject obj in objs) {
            // Each object in objs needs a DOTweenAnimation; otherwise GetComponent returns null
            // and this call throws.
            obj.GetComponent<DOTweenAnimation>().DOPlayForward(_delete_animation);
        }
    }

    /// <summary>
    /// 鼠标离开该物体时调用,在当前帧结束后将触摸状态设置为 Null
    /// 通过这种方式可以避免多次点击丢失的问题
    /// </summary>
    /// <param name="eventData"></param>
    public void OnPointerExit(PointerEventData eventData)
    {
        StartCoroutine("changeTouchStateToNull");
        foreach (GameObject obj in objs)
        {
            obj.GetComponent<DOTweenAnimation>().DOPlayBackwards(_delete_animation);
        }

    }

    IEnumerator changeTouchStateToNull() {
        yield return new WaitForEndOfFrame();
        StaticFunctionList.mTouchState = StaticFunctionList.TouchState.Null;
    }
}
