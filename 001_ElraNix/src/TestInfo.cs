/*
 * Debug overlay for touch input. When a touch begins, it raycasts the UI under the first finger
 * and appends the name of every hit object to an on-screen label, then clears the label when that
 * touch ends. OnGUI also draws four identical buttons near the screen edges; they share one
 * counter, and each click raises it and logs.
 */
using UnityEngine;
using System.Collections.Generic;//list范型类要使用的命名空间
using UnityEngine.EventSystems;//射线需要使用的命名空间


public class TestInfo : MonoBehaviour {
    string info = "";
    GUIStyle style = new GUIStyle();
    string msg = "这是一个按钮";

    int n=0;

    void Start()
    {
        style.fontSize = 40;
    }

    void OnGUI()
    {
        // The label is redrawn on every GUI pass, so text built in Update appears on the next
        // repaint.
        GUI.Label(new Rect(Screen.width / 2 - 100, 200, 300, 100), info, style);
        // Button positions are offsets from the screen width and height, so they stay near the
        // same edges on any resolution.
        if (GUI.Button(new Rect(Screen.width / 2 - 400, Screen.height - 420, 300, 100), msg+n, style))
        {
            n+=1;
            Debug.Log("######  点击成功  !!!! ");
        }
        if (GUI.Button(new Rect(Screen.width - 500, Screen.height - 240, 300, 100), msg + n, style))
        {
            n += 1;
            Debug.Log("######  点击成功  !!!! ");
        }
        if (GUI.Button(new Rect(Screen.width - 300, Screen.height - 50, 300, 100), msg+n, style))
        {
            n+=1;
            Debug.Log("######  点击成功  !!!! ");
        }
        if (GUI.Button(new Rect(Screen.width - 300, Screen.height - 400, 300, 100), msg + n, style))
        {
            n += 1;
            Debug.Log("######  点击成功  !!!! ");
        }
        
    }


    void Update()
    {
        // Only the first touch is examined; other fingers are ignored.
        if (Input.touchCount > 0) {   //判断是否有手指接触屏幕
            Touch touch = Input.GetTouch(0);  //获取屏幕接触点
            if (touch.phase == TouchPhase.Began) {  //判断手指是开始接触屏幕还是离开屏幕
                List<RaycastResult> results = GetPointerUI(touch.position);
                for (int i = 0; i < results.Count; i++) {
                    // Each hit adds "name," to the label, so a touch over a button and its panel
                    // shows both names, each followed by a comma.
                    info = info + results[i].gameObject.name + ",";
                }
            } else if (touch.phase == TouchPhase.Ended) {
                info = "";
            }
        }
    }

    //射线的边界值
    public List<RaycastResult> GetPointerUI(Vector2 screenPosition) {

        // Builds a pointer event at the given screen position and has EventSystem.current raycast
        // against all its raycasters. The hits come back in the order RaycastAll sorts them. This
        // needs an active EventSystem in the scene.
        PointerEventData eventData = new PointerEventData(EventSystem.current);
        eventData.position = new Vector2(screenPosition.x, screenPosition.y);
        List<RaycastResult> results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(eventData, results);
        return results;
    }


  

}
