/*
 * Runs a three-page welcome carousel. EasyTouch events drag a pivot horizontally with the finger,
 * and on release the drag distance decides whether to snap to the next page, the previous page, or
 * back, tweening to x 0, -1078 or -2156. A page indicator moves for pages 0 and 1 and is hidden on
 * the last page. The enter button hides this screen, loads the user guide, records the shown
 * version in PlayerPrefs and destroys the welcome UI.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using PelteVio;
using ElraNix.DataNotConfuser;

public partial class Welcome : MonoBehaviour {

    public int page;


    // 待移动点
    public RectTransform point_Move;
    // 轴的位置

    public RectTransform pivot;
    //  当前页面
    protected int currentPage;
    // 当前坐标
    protected float current_Offest_X;
    // start position
    protected float start_Pivot_X;
    // moving position
    protected float moving_Pivot_X;
    // end position
    protected float end_Pivot_X;
    // move distance
    protected float moveDistance;
    //滑动阈值
    protected int thresholdValue;

    //异步读取
    private AsyncOperation async;
    /// <summary>
    /// -1 means no finger is being tracked; only a finger that started over the GUI can drag the
    /// pages.
    /// </summary>
    protected int fingerId = -1;

    public Button m_EnterButton;

    void Awake() {
        // A drag must move the pivot more than 200 units to change page.
        thresholdValue = 200;
    }

    void Start() {
        m_EnterButton.onClick.AddListener(OnClickEnterButton);
    }

    public void OnEnable() {
        EasyTouch.On_TouchDown += On_TouchDown;
        EasyTouch.On_TouchStart += On_TouchStart;
        EasyTouch.On_TouchUp += On_TouchUp;

    }

    public void OnDestroy() {
        EasyTouch.On_TouchDown -= On_TouchDown;
        EasyTouch.On_TouchStart -= On_TouchStart;
        EasyTouch.On_TouchUp -= On_TouchUp;
    }

    public void On_TouchStart(Gesture gesture) {
        if (gesture.isOverGui) {
            // Only the first finger to touch down over the GUI is tracked, and the pivot's x at
            // that moment is the baseline for the drag distance.
            if (fingerId == -1) {
                fingerId = gesture.fingerIndex;
                start_Pivot_X = pivot.localPosition.x;
            }
        }
    }


    public void On_TouchDown(Gesture gesture) {
        if (fingerId == gesture.fingerIndex) {
            // Moves the pivot by the finger's x delta for this frame, so the pages follow the
            // finger while it is held.
            current_Offest_X = gesture.deltaPosition.x;
            moving_Pivot_X = pivot.localPosition.x + current_Offest_X;
            pivot.localPosition = new Vector3(moving_Pivot_X, pivot.localPosition.y, pivot.localPosition.z);
        }
    }

    public void On_TouchUp(Gesture gesture) {
        if (fingerId == gesture.fingerIndex) {
            fingerId = -1;
        }

        // This runs when any finger is released, not only the tracked one, and measures how far
        // the pivot has moved since the last tracked touch start.
        end_Pivot_X = pivot.localPosition.x;
        moveDistance = end_Pivot_X - start_Pivot_X;
        // For example, on page 1 a drag of -250 snaps to -2156 and the page becomes 2; a drag of
        // -150 or +150 snaps back to -1078; and +250 goes to 0 and page 0.
        switch (currentPage) {
            case 0:
                if (moveDistance < -thresholdValue) {
                    if (currentPage == 0) {
                        pivot.transform.DOLocalMove(new Vector3(-1078, 0, 0), .5f).SetEase(Ease.OutQuad).SetLoops(1);
                        currentPage++;
                    }
                }
                else {
                    pivot.transform.DOLocalMove(new Vector3(0, 0, 0), .5f).SetEase(Ease.OutQuad).SetLoops(1);
                }
                break;
            case 1:
                if (moveDistance <= -thresholdValue) {
                    pivot.transform.DOLocalMove(new Vector3(-2156, 0, 0), .5f).SetEase(Ease.OutQuad).SetLoops(1);
                    currentPage++;
                }
                else if (moveDistance < 0 && moveDistance > -thresholdValue) {
                    pivot.transform.DOLocalMove(new Vector3(-1078, 0, 0), .5f).SetEase(Ease.OutQuad).SetLoops(1);

                }
                else if (moveDistance > thresholdValue) {
                    pivot.transform.DOLocalMove(new Vector3(0, 0, 0), .5f).SetEase(Ease.OutQuad).SetLoops(1);
                    currentPage--;
                }
                else {
                    pivot.transform.DOLocalMove(new Vector3(-1078, 0, 0), .5f).SetEase(Ease.OutQuad).SetLoops(1);
                }
                break;
            case 2:
                if (moveDistance > thresholdValue) {
                    pivot.transform.DOLocalMove(new Vector3(-1078, 0, 0), .5f).SetEase(Ease.OutQuad).SetLoops(1);
                    currentPage--;
                }
                else {
                    pivot.transform.DOLocalMove(new Vector3(-2156, 0, 0), .5f).SetEase(Ease.OutQuad).SetLoops(1);
                }
                break;
        }
        // page copies currentPage so other code can read the current page.
        page = currentPage;
        switch (currentPage) {
            case 0:
                point_Move.parent.gameObject.SetActive(true);
                // The indicator dot sits at x -60 on page 0 and at x -20 on page 1.
                point_Move.localPosition = new Vector2(-60, -370);
                break;
            case 1:
                point_Move.parent.gameObject.SetActive(true);
                point_Move.localPosition = new Vector2(-20, -370);
                break;
            case 2:
                point_Move.parent.gameObject.SetActive(false);
                break;
        }


    }


    private void OnClickEnterButton() {
        gameObject.SetActive(false);
        GalbevelUIManager.Instance.LoadUI("UserGuideUI",UIManager.Instance.m_pVerticalCanvas.transform);
        // Stores the version this welcome screen was shown for, under the ShowWelcomeUIVersion
        // key.
        PlayerPrefs.SetString("ShowWelcomeUIVersion",StaticFunctionList.VersionCode);
        //版本升级后直接返回主页面
        if (Loading.instance != null) {
            // Skipped when no Loading instance exists.
            Loading.instance.LoadVersion();
        }
        // Welcome_UI is destroyed last, after the guide is loaded and the version is saved.
        GalbevelUIManager.Instance.DestoryUI("Welcome_UI");
    }

}
