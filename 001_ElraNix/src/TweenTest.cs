using UnityEngine;
using DG.Tweening;

public class TweenTest : MonoBehaviour
{

    public Transform tr;
   
   //开始和结束的位置
    private Vector3 startPosition;
    private Vector3 endPosition;
    // Use this for initialization
    void Start()
    {
        Debug.Log(tr.position);
        goForwardFromLeft(1f);
       
    }

    // Update is called once per frame
    void Update()
    {

    }


    #region this is for Button target start to run

    /// <summary>
    /// 从左侧进入
    /// </summary>
    /// <param name="t"></param>
    public void goForwardFromLeft(float t = 2f)
    {
        // The current position becomes the target. goBackwardToLeft reuses both positions, so this
        // must run first.
        endPosition = tr.position;
        // Shifted left by one screen width in pixels. On a 1080-wide screen, x starts 1080 lower.
        startPosition = endPosition - new Vector3(Screen.width, 0, 0);
        tr.position = startPosition;
        tr.gameObject.SetActive(true);
        ShortcutExtensions.DOMove(tr,endPosition,t);
    }

    /// <summary>
    /// 退到左侧退出
    /// </summary>
    /// <param name="t"></param>
    public void goBackwardToLeft(float t = 2f)
    {
        // Hidden and put back at endPosition once the tween has reached the left, so the exit is
        // seen and the next entry starts from the same place.
        ShortcutExtensions.DOMove(tr, startPosition, t).OnComplete(() =>
        {
            tr.gameObject.SetActive(false);
            tr.position = endPosition;
        });
        
    }
    #endregion
}
