/*
 * Keeps a navigation list of screen objects in ui_list, with the top entry last. Going forward
 * activates a screen, slides it to the local origin and pushes it, hiding the screens below. Going
 * back reactivates the entry below the top, slides the current screen out to x 1080 and
 * deactivates it when that tween ends. A screen that is opened again is moved to the top instead
 * of being listed twice.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;
using EnhancedScrollerDemos.MultipleCellTypesDemo;

public class UIManager : MonoBehaviour {

    //存储每次都关闭的UI 保证后退的操作可以回到原先的界面
    public List<GameObject> ui_list = new List<GameObject>();
    //垂直界面的根画布
    public GameObject m_pVerticalCanvas;
    //水平界面的根画布
    public GameObject m_pHorizontalCanvas;


    public static UIManager Instance;

    //UI的开场方式
    //1.普通的 为新UI置顶显示
    //2.透明的 还保留着之前的UI 需要一个UI列表来存储相应的UI

    void Awake()
    {
        Instance = this;
    }

	// Use this for initialization
	void Start () {
        ui_list.Clear();
	}

    //界面前进过程中
    public void SetInterfaceForward(GameObject obj,bool _keep_current_ui=false)
    {
        MainUI.instance.wrong_code_image.SetActive(false);
       
        obj.SetActive(true);
        ShowplayForward(obj);//播放播放动画

        //保留关闭的UI 
        AddInterface(obj, _keep_current_ui);
		//清楚缓存
		StaticFunctionList.CleanMemory();

    }

    //界面回退--我们所有的界面都是通过回退来实现的
    public void getInterfaceBack(GameObject current)
    {
        MainUI.instance.wrong_code_image.SetActive(false);
        
        if (SelectedCellManager.instance != null)
        {
            SelectedCellManager.instance.HideComboBox();
        }

        // An empty list does nothing beyond hiding the prompts. With one entry, the screen is
        // hidden and nothing is shown. Otherwise the entry below the top is shown, so current is
        // expected to be the top entry.
        int lenth = ui_list.Count;
        if (lenth==0)
        {
            
        }else if (lenth == 1)
        {
            StartCoroutine(HideplayerBack(current));//隐藏
            ui_list.Remove(current);
        }
        else 
        {
            showPreUI(ui_list[lenth - 2]);

            StartCoroutine(HideplayerBack(current));//隐藏
            ui_list.Remove(current);
        }
    }


    //收集数据 toobj代表新打开的界面
    public void AddInterface(GameObject toobj,bool keep_current_ui=false)
    {
        if (toobj==null)
        {
            return;
        }

        // Example: opening C onto [A,B] with keep false gives [A,B,C] with A and B hidden;
        // reopening A then gives [B,C,A], with C set by keep_current_ui and B hidden.
        if (ui_list.Contains(toobj))
        {
            ui_list.Remove(toobj);
        }
        ui_list.Add(toobj);

        if (ui_list.Count ==2)
        {
            int i = ui_list.Count - 2;
            ui_list[i].SetActive(keep_current_ui); //把最近一次存储的数据恢复了 并且只恢复最后的一次 前面的依然置错 
        }
        else if (ui_list.Count > 2)
        {
            int below_top=ui_list.Count-2;
            ui_list[below_top].SetActive(keep_current_ui);
            for (int i = below_top-1; i >=0; i--)
            {
                ui_list[i].SetActive(false);//把前面的数据进行置错
            }
        
        
        }
        Debug.Log("add ui_list.Count==" + ui_list.Count);

    }

    private void showPreUI(GameObject obj)
    {
        obj.SetActive(true);
    }
    
    //获取当前存储界面的个数
    public int GetListLenth()
    {
        int lenth=ui_list.Count;

        Debug.Log("ui_list  list的长度=="+lenth);
        return lenth;
    }

    //播放动画
    public void ShowplayForward(GameObject obj)
    {
        // Only the end point is set, so the slide starts from wherever the object is, such as x
        // 1080 after an earlier back.
        Tweener tweener = obj.transform.DOLocalMove(new Vector3(0,0,0),0.5f).SetEase(Ease.Linear);
    }

    //隐藏动画
    IEnumerator HideplayerBack(GameObject obj)
    {
        // The coroutine ends on the next frame while the 0.5 second tween keeps running.
        Tweener tweener = obj.transform.DOLocalMove(new Vector3(1080, 0, 0), 0.5f).SetEase(Ease.Linear).OnComplete(() => setpoz(obj));//播放动完结之后再把动画置对

        yield return null;
    }

    //设置回复向前的
    void setpoz(GameObject obj)
    {
        string pozvalue;

        Vector3 position = obj.transform.localPosition;
        pozvalue = position.x + "";
        if (pozvalue == "1080")
        {
            obj.transform.localPosition = new Vector3(1080, obj.transform.localPosition.y, obj.transform.localPosition.z);
        }

        // Called from the tween's OnComplete, so the screen is deactivated only after it has slid
        // out.
        obj.SetActive(false);
    }


}
