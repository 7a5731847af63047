/*
 * Shows area search results for a category when its button is clicked. The click listener brings
 * the result product interface forward, shows the classify UI and starts BtnClick. After the frame
 * ends, BtnClick copies the stored category and the label text into AreaSearchControl and waits
 * for its LoadData. If that control does not exist yet, it resets the classify UI and tries again.
 * SetClassifyStr supplies both values ahead of time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AreaClassifyBtnClick : MonoBehaviour {
    public Button classifyBtn;
    public Text buttontext;
    public string classifyStr = null;
	// Use this for initialization
	void Start () {
        // Missing inspector references fall back to the Button on this object and the first Text
        // in its children.
        if (classifyBtn == null) {
            classifyBtn = this.GetComponent<Button>();
        }
        if (buttontext == null) {
            buttontext = this.gameObject.GetComponentInChildren<Text>();
        }
        classifyBtn.onClick.AddListener(delegate
        {
            UIManager.Instance.SetInterfaceForward(MainUI.instance.Area_result_ProductUI, true);
            MainUI.instance.Area_classify_UI.SetActive(true);
            StartCoroutine(BtnClick());
        });
	}
    /// <summary>
    /// 设置分类标题
    /// </summary>
    /// <param name="_classifystr"></param>
    /// <param name="_button_str"></param>
    public void SetClassifyStr(string _classifystr,string _button_str) {
        Debug.Log("Set FirstClassify: " + _classifystr + " , Set SecondClassifyButton: " + _button_str);
        this.classifyStr = _classifystr;
        buttontext.text = _button_str;
    }
    public IEnumerator BtnClick() {
        yield return new WaitForEndOfFrame();
        if (AreaSearchControl.instance != null)
        {
            AreaSearchControl.instance.class_word.text =  buttontext.text;
            AreaSearchControl.instance.Place = classifyStr;
            // The control's class_word and Place get the same values passed to LoadData, and this
            // coroutine waits until the load finishes.
            yield return StartCoroutine(AreaSearchControl.instance.LoadData(classifyStr, buttontext.text, 1, 10));
        }else {
            Debug.Log("AreaSearchControl.instance == null");
            MainUI.instance.Area_classify_UI.SetActive(true);
            UIManager.Instance.SetInterfaceForward(MainUI.instance.Area_result_ProductUI, false);
            MainUI.instance.Area_classify_UI.SetActive(true);
            AreaClassifyUI.instance.init(true);
            // A new BtnClick starts after the reset, so retries continue until
            // AreaSearchControl.instance exists.
            StartCoroutine(BtnClick());
            yield break;
        }
        Debug.Log("AreaSearchControl.instance.Place" + AreaSearchControl.instance.Place);
        // The classify UI is hidden 0.6 seconds after the data load completes.
        yield return new WaitForSeconds(0.6f);
        MainUI.instance.Area_classify_UI.SetActive(false);
    }
}
