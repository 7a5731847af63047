/*
 * Opens and closes a drop-down panel (obj) with its DOTweenAnimation, playing forward to open and
 * backward to close, and a second button opens a share screen. Awake hides the panel. Opening
 * activates it and moves its parent to the end of the sibling list so it draws on top. Closing
 * only plays the tween backward, so onFinishTween must be hooked to the tween's completion to
 * deactivate the panel after a close.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using PelteVio;

public class ConfigDropDownList : MonoBehaviour {
    public GameObject obj;
    private Button btn;
    DOTweenAnimation tween;
    [SerializeField]
    private Button m_pShareAppBtn;

    bool isOpen = false;

    private float m_fShareAppUITweenTime = 1f;

    void Awake() {
        obj.SetActive(false);
    }

    void Start() {
        btn = GetComponent<Button>();
        if (btn != null) {
            btn.onClick.AddListener(runTween);
        }
        if (m_pShareAppBtn != null) {
            m_pShareAppBtn.onClick.AddListener(OnClickShareAppBtn);
        }
    }

    /// <summary>
    /// 只设定为两个状态，打开和关闭
    /// </summary>

    public void runTween()
    {
        Debug.Log("runTween");
        // The tween component is looked up on first use and cached for later toggles.
        if (tween == null)
        {
            tween = obj.GetComponent<DOTweenAnimation>();
        }

        if (tween == null) {
            Debug.Log("tween is null!");
            return;
        }
        // The direction comes from the panel's active state, not from isOpen, so the first click
        // after Awake always opens.
        if (obj.activeSelf) { 
            Debug.Log("Doplaybackwards!");
            isOpen = false;
            tween.DOPlayBackwards();
        }
        else
        {
            Debug.Log("DOPlayForward!");
            obj.SetActive(true);
            isOpen = true;
            MoveInHierarchyToTop();
            tween.DOPlayForward();
        }
    }

    /// <summary>
    /// 把当前UI 移至children列表中最下方（hierarchy中最上层）
    /// </summary>
    public void MoveInHierarchyToTop()
    {
        int pre = obj.transform.parent.GetSiblingIndex();
        Debug.Log("SiblingIndex: "+pre);
        obj.transform.parent.SetAsLastSibling();
    } 

    /// <summary>
    /// 设定当动画结束时如果为关闭状态，那么关闭整个tween
    /// </summary>

    public void onFinishTween() {
        Debug.Log("onFinishTween");
        // A completion after an opening tween finds isOpen true and leaves the panel visible.
        if (!isOpen) {
            isOpen = true;
            obj.SetActive(false);
        }
    }

    private void OnClickShareAppBtn() {
        GameObject shareAppUI = GalbevelUIManager.Instance.LoadUI("ShareAppUI", UIManager.Instance.m_pVerticalCanvas.transform);
        if (shareAppUI != null) {
            shareAppUI.SetActive(true);
            // Slides the loaded share screen to world x 0.5 over one second with an OutQuart ease.
            shareAppUI.transform.DOMoveX(0.5f, m_fShareAppUITweenTime).SetEase(Ease.OutQuart);
        }
    }
}
