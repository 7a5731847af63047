/*
 * Plays the DOTweenAnimation on this object forward when it becomes visible and backwards when it
 * is disabled. isvisible records which way it last played, so repeated enables do not replay it.
 * playAnimation flips between the two directions on demand.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;
using Vuforia;
using UnityEngine.UI;
using Galbevel.Common;
using LitJson;


/// <summary>
/// 当激活和启动的时候分别执行某种状态的执行的脚本( 比如说一个动画的开始结束)
/// 执行DotweenAnimation组件里面的所有布尔为true的动画
/// </summary>
[RequireComponent(typeof(DOTweenAnimation))]
public class StatePlayTween : MonoBehaviour{
    DOTweenAnimation mDotTweenAnimation;
    public bool activeOnEnable = true;
    public bool activeOnDisable = true;
	/// <summary>
	/// True after a forward play and false after a backward one; every play path checks or sets it.
	/// </summary>
	bool isvisible = false;
    void Start()
    {
		Debug.Log ("start: StatePlayTween");
        mDotTweenAnimation = gameObject.GetComponent<DOTweenAnimation>();

        mDotTweenAnimation.DOPlayForward();
		isvisible = true;
            
    }

	void Update () {
	}
	/// <summary>
	/// OnEnable runs before Start on the first activation, so the component is fetched here as
	/// well. Start then plays forward whatever isvisible holds.
	/// </summary>
	void OnEnable(){
		if (mDotTweenAnimation == null) {
			mDotTweenAnimation = gameObject.GetComponent<DOTweenAnimation>();
		}
		if (activeOnEnable) {
			if (mDotTweenAnimation != null && !isvisible) {
				mDotTweenAnimation.DOPlayForward ();
				isvisible = true;
			}
		}
		Debug.Log ("Enable!!!StatePlayTween");
	}
    void OnDisable()
    {
        
        if(activeOnDisable)
        {
            if(mDotTweenAnimation != null)
            {
                // Plays backwards and marks the panel hidden, so a later re-enable plays it forward
                // again.
                mDotTweenAnimation.DOPlayBackwards();
                isvisible = false;
            }
        }
		Debug.Log ("Disable!!!StatePlayTween");
    }
    void OnDestroy()
    {
        
    }
	/// <summary>
	///用来控制DotweenAnimation动画 
	/// </summary>
	public void playAnimation(){
		// For example, if the panel is shown, the call plays backwards and sets isvisible false;
		// the next call plays forward and sets it true.
		if (mDotTweenAnimation != null && isvisible) {
			isvisible = false;
			mDotTweenAnimation.DOPlayBackwards ();
		} else if (mDotTweenAnimation != null) {
			mDotTweenAnimation.DOPlayForward ();
			isvisible = true;
		}

	}
}
