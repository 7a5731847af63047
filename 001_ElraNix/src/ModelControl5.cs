/*
 * Handles touch interaction on the loaded-model screen: EasyTouch gestures select, highlight,
 * drag, rotate, reset and delete placed models. A single controlOperation mode decides which
 * handler acts. Taps return it to free mode, drags and two-finger swipes claim it, and animation
 * mode sends taps to model actions instead. Movement and rotation are applied not to the tapped
 * object but to its nearest parent or grandparent that carries SubInstanceInfo, kept in
 * selected_object_parent_transform. Holding the left or right UI button rotates that transform
 * every frame in Update, and while one is held the other button and the swipe handlers are
 * switched off.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
///  对模型加载界面上的操作进行管理
/// </summary>
public partial class ModelControl5:MonoBehaviour
{
    /// <summary>
    /// The object the user last tapped or began dragging. It receives the highlight and is compared
    /// against taps in animation mode, but is not itself moved.
    /// </summary>
    GameObject selected_object = null;
    /// <summary>
    /// The ancestor of selected_object that has a SubInstanceInfo. Every translation, rotation and
    /// reset acts on this transform, and it is null when nothing is selected.
    /// </summary>
    Transform selected_object_parent_transform = null;
    /// <summary>
    /// Offset from the floor hit point to the dragged transform, taken at drag start so the model
    /// keeps its place relative to the finger instead of snapping its pivot under it.
    /// </summary>
    Vector3 shift_pos = Vector3.zero;
    public GameObject floor;
    public string floor_plane_name;
    /// <summary>
    /// Set in Start to the horizontal plane through the world origin (normal up, y = 0). Drag rays
    /// are intersected with it, so dragged models slide along y = 0.
    /// </summary>
    Plane floor_plane = new Plane();

    /// <summary>
    /// Assigned in Awake, so if several instances exist, the one that wakes last is the one reached
    /// through this field.
    /// </summary>
    public static ModelControl5 instance;

    /// <summary>
    ///  描述所有可与用户交互的模型物体
    /// </summary>
    public List<string> tags = new List<string>();

    /// <summary>
    /// Current interaction mode. Drag start and swipe start only proceed from FreeOperation, so
    /// whichever gesture claims the mode first blocks the other until it ends.
    /// </summary>
    private Control_Operation controlOperation = Control_Operation.FreeOperation;

    public SceneMode sceneMode = SceneMode.Single;
    /// <summary>
    ///  左右旋转UI
    /// </summary>
    public GameObject controlRotateUi;
    /// <summary>
    /// 向左与向右旋转按钮
    /// </summary>
    public Button leftBtn, rightBtn;
    /// <summary>
    /// 左旋转标志，右旋转标志，为了实现按下按钮时，一直旋转
    /// </summary>
    public bool isLeftPressed, isRightPressed ;
    /// <summary>
    /// 这个变量是为了 解决bug 左按钮按下后，再按下右按钮，然后抬起右按钮，
    /// 右按钮自动压下
    /// </summary>
    /// 解决方式：首先将右按钮的触发器禁用，当左按钮按下时设置右按钮为false;
    ///           当左右按钮抬起时设置其为true
    public EventTrigger left_Btn_EventTrigger, right_Btn_EventTrigger;
    /// <summary>
    ///  旋转模型的比率：360/屏幕的像素的宽度
    /// </summary>
    float rotate_ratio = 0.0f;
    void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start ()
    {
        // The Contains check keeps the tag from appearing twice, since OnEnable makes the same
        // addition.
        if(!tags.Contains(StaticFunctionList.ar_object_tag))
        {
            tags.Add(StaticFunctionList.ar_object_tag);
        }
        floor_plane.SetNormalAndPosition(new Vector3(0, 1, 0),new Vector3(0,0.0f,0));
        // Degrees per horizontal pixel. On a 1080-pixel-wide screen this is 360/1080 ≈ 0.333, so a
        // swipe across the full width turns the model once around.
        rotate_ratio = 360.0f / Screen.width;

    }

    /// <summary>
    /// 设置动画状态
    /// </summary>
    /// <param name="_isAnimation"></param>
    public void setAnimationState(bool _isAnimation)
    {
        // Animation mode sends taps to model actions and blocks drags and swipes, which both
        // require FreeOperation to start. Passing false returns to free mode even from a drag or
        // swipe in progress.
        if(_isAnimation)
        {
            controlOperation = Control_Operation.Animation;
        }
        else
        {
            controlOperation = Control_Operation.FreeOperation;
        }
    }
    /// <summary>
    ///   开始监听手势
    /// </summary>
    private void OnEnable()
    {
        if (!tags.Contains(StaticFunctionList.ar_object_tag))
        {
            tags.Add(StaticFunctionList.ar_object_tag);
        }
        // OnEnable runs each time the component is re-enabled, and OnDisable detaches the same
        // handlers, so subscriptions stay paired across enable cycles.
        startListenOperation();
    }

    /// <summary>
    ///  开始监听操作
    /// </summary>
    public void startListenOperation()
    {
        Debug.Log("Start Listen Operation@@@@@@@@@@@@@ !!!!!!!!!!!!!!!!");
        //监听在屏幕上双指滑动
        EasyTouch.On_SwipeStart2Fingers += EasyTouch_On_SwipeStart2Fingers;
        // These additions are paired with the removals in stopListenOperation. Calling this twice
        // without stopping in between would attach each handler twice.
        EasyTouch.On_Swipe2Fingers += EasyTouch_On_Swipe2Fingers;
        EasyTouch.On_SwipeEnd2Fingers += EasyTouch_On_SwipeEnd2Fingers;

        //监听双击模型
        EasyTouch.On_DoubleTap += EasyTouch_On_DoubleTap;

        //监听拖拽事件
        EasyTouch.On_DragStart += EasyTouch_On_DragStart;
        EasyTouch.On_Drag += EasyTouch_On_Drag;
        EasyTouch.On_DragEnd += EasyTouch_On_DragEnd;

        //监听单击 UI 或 3D 物体
        EasyTouch.On_SimpleTap += EasyTouch_On_SimpleTap;
    }

    /// <summary>
    ///  停止监听操作
    /// </summary>
    public void stopListenOperation()
    {
        //监听在屏幕上双指滑动
        EasyTouch.On_SwipeStart2Fingers -= EasyTouch_On_SwipeStart2Fingers;
        EasyTouch.On_Swipe2Fingers -= EasyTouch_On_Swipe2Fingers;
        EasyTouch.On_SwipeEnd2Fingers -= EasyTouch_On_SwipeEnd2Fingers;

        //监听双击模型
        EasyTouch.On_DoubleTap -= EasyTouch_On_DoubleTap;

        //监听拖拽事件
        EasyTouch.On_DragStart -= EasyTouch_On_DragStart;
        EasyTouch.On_Drag -= EasyTouch_On_Drag;
        EasyTouch.On_DragEnd -= EasyTouch_On_DragEnd;
        //监听单击 UI 或 3D 物体
        EasyTouch.On_SimpleTap -= EasyTouch_On_SimpleTap;
    }
    /// <summary>
    /// 滑动双指开始时，调用的函数
    /// </summary>
    /// <param name="gesture"></param>
    private void EasyTouch_On_SwipeStart2Fingers(Gesture gesture)
    {
        //如果当前控制状态不是自由状态，则不允许旋转
        if (controlOperation != Control_Operation.FreeOperation)
        {
            // Any other mode, such as dragging, animation or an unfinished swipe, ignores the new
            // swipe.
            return;
        }
        //将当前控制对象设为双指滑动
        controlOperation = Control_Operation.TwoFingerSwipe;
        //如果当前滑动是在左右按钮上，则只允许用户点击时能进行旋转，而不能进行滑动
        if (gesture.pickedUIElement == leftBtn.gameObject || gesture.pickedUIElement == rightBtn.gameObject)
        {
            // A swipe that starts on a rotate button only detaches the move and end handlers. The
            // mode stays TwoFingerSwipe until a later simple tap, or an end handler re-attached on
            // button release, sets it back to FreeOperation.
            EasyTouch.On_Swipe2Fingers -= EasyTouch_On_Swipe2Fingers;
            EasyTouch.On_SwipeEnd2Fingers -= EasyTouch_On_SwipeEnd2Fingers;
        }
        //否则禁用左右按钮的显示，允许双指滑动来旋转模型
        else
        {
            // Hiding the buttons keeps the fingers from pressing them mid-swipe. SwipeEnd shows
            // them again.
            rightBtn.gameObject.SetActive(false);
            leftBtn.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// 双指滑动时，按手指横向移动的距离旋转模型
    /// </summary>
    /// <param name="gesture"></param>
    private void EasyTouch_On_Swipe2Fingers(Gesture gesture)
    {
        if (controlOperation == Control_Operation.TwoFingerSwipe && selected_object != null)
        {
            // Rotates about the local Y axis only. The sign is negated, so a rightward move turns
            // by a negative angle: with rotate_ratio 0.333, a 30-pixel move to the right gives -10
            // degrees.
            selected_object_parent_transform.Rotate(0, -gesture.deltaPosition.x * rotate_ratio, 0);
        }
    }
    /// <summary>
    /// 左右按钮按下时 控制模型的旋转
    /// </summary>
    private void Update()
    {
        //如果左按钮按下，则旋转模型向左旋转
        if (isLeftPressed)
        {
            // The opposite-flag check means holding both buttons rotates nothing.
            if (selected_object != null &&!isRightPressed)
            {
                // Speed is 200 pixels' worth of swipe per second scaled by frame time. At 1080
                // pixels wide this is 0.333 × 200 ≈ 66.7 degrees per second, independent of frame
                // rate.
                selected_object_parent_transform.Rotate(0, rotate_ratio * 200 * Time.deltaTime, 0);
            }
        }
        //如果右按钮按下，则旋转模型向右旋转
        if (isRightPressed)
        {
            if(selected_object != null&&!isLeftPressed)
            {
                // Same speed in the opposite direction. Right turns by a negative angle, matching
                // a rightward two-finger swipe.
                selected_object_parent_transform.Rotate(0, rotate_ratio * (-200) * Time.deltaTime, 0);
    }   
                }
        }
    string debugString;
    /// <summary>
    /// Rebuilds debugString on each GUI pass from the right button's state. The first branch
    /// assigns rather than appends, so the text does not grow across frames.
    /// </summary>
    void OnGUI()
    {
        if (rightBtn == null)
        {
            debugString = "btn null,";
        }
        else
        {
            if (rightBtn.enabled)
            {
                debugString = "btn enable,";
            }
            else
            {
                debugString = "btn disable,";
            }
        }
        if(rightBtn != null)
        {
            debugString += "btn inter " + rightBtn.interactable.ToString() + ",";
        }
        debugString += "btn ray " + rightBtn.GetComponent<Image>().raycastTarget.ToString() + ",";
        if(right_Btn_EventTrigger.enabled)
        {
            debugString += "ev enable,";
        }
        else
        {
            debugString += "ev disable,";
        }
    }
    /// <summary>
    /// 左按钮按下时的回调函数
    /// </summary>
    public void LeftPressRotateModel()
    {
        // Locks out the opposite button by disabling both its EventTrigger and its Button, and
        // detaches the swipe handlers while the button is held. Update reads isLeftPressed each
        // frame to rotate.
        isLeftPressed = true;
        right_Btn_EventTrigger.enabled = false;
        rightBtn.enabled = false;
        startListenSwipe(false);
    }
    /// <summary>
    /// 左按钮抬起时的回调函数
    /// </summary>
    public void LeftUpRotateModel()
    {
        // Release undoes the press, so the right button becomes usable again.
        isLeftPressed = false;
        right_Btn_EventTrigger.enabled = true;
        rightBtn.enabled = true;
        // This re-attaches the swipe handlers. EasyTouch events are multicast delegates, so
        // startListenSwipe removes each handler before adding it, or it would run once more per event.
        startListenSwipe(true);
    }
    /// <summary>
    /// 右按钮按下时的回调函数
    /// </summary>
    public void RightPressRotateModel()
    {
        // Mirror of LeftPressRotateModel with the roles of the two buttons swapped.
        isRightPressed = true;
        left_Btn_EventTrigger.enabled = false;
        leftBtn.enabled = false;
        startListenSwipe(false);
    }
    /// <summary>
    /// 右按钮抬起时的回调函数
    /// </summary>
    public void RightUpRotateModel()
    {
        // This text is replaced again on the next OnGUI pass.
        debugString = "右边被抬起";
        isRightPressed = false;
        left_Btn_EventTrigger.enabled = true;
        leftBtn.enabled = true;
        // Re-attaches the swipe handlers through the remove-then-add path, so repeated releases do
        // not stack them.
        startListenSwipe(true);
    }
    /// <summary>
    /// 开始监听在屏幕上滑动双指的操作，并执行相应的函数
    /// </summary>
    /// <param name="_is_listen_swipe"></param>
    private void startListenSwipe(bool _is_listen_swipe)
    {
        // With false, only the removals run. Removing a handler that is not attached leaves a C#
        // event unchanged, so repeating that call does no harm.
        if (_is_listen_swipe)
        {
            // Each handler is removed before it is added, so it is never attached twice.
            EasyTouch.On_SwipeStart2Fingers -= EasyTouch_On_SwipeStart2Fingers;
            EasyTouch.On_Swipe2Fingers -= EasyTouch_On_Swipe2Fingers;
            EasyTouch.On_SwipeEnd2Fingers -= EasyTouch_On_SwipeEnd2Fingers;
            //监听在屏幕上双指滑动
            EasyTouch.On_SwipeStart2Fingers += EasyTouch_On_SwipeStart2Fingers;
            EasyTouch.On_Swipe2Fingers += EasyTouch_On_Swipe2Fingers;
            EasyTouch.On_SwipeEnd2Fingers += EasyTouch_On_SwipeEnd2Fingers;
        }
        else
        {
            //监听在屏幕上双指滑动
            EasyTouch.On_SwipeStart2Fingers -= EasyTouch_On_SwipeStart2Fingers;
            EasyTouch.On_Swipe2Fingers -= EasyTouch_On_Swipe2Fingers;
            EasyTouch.On_SwipeEnd2Fingers -= EasyTouch_On_SwipeEnd2Fingers;
        }
    }
    /// <summary>
    /// 当结束双指滑动时调用的函数，修改模型控制状态，当左右按钮按下时，修改按钮的显示状态
    /// </summary>
    /// <param name="gesture"></param>
    private void EasyTouch_On_SwipeEnd2Fingers(Gesture gesture)
    {
        //如果当前模型控制状态时双指滑动，则将其设为自由状态
        if (controlOperation == Control_Operation.TwoFingerSwipe)
        {
            // Only a swipe-owned mode is cleared here, so an animation or drag mode set in the
            // meantime is kept.
            controlOperation = Control_Operation.FreeOperation;
        }
        // Clearing both press flags stops any button-driven rotation in Update, and the buttons
        // hidden at swipe start are shown again.
        isRightPressed = false;
        isLeftPressed = false;
        rightBtn.gameObject.SetActive(true);
        leftBtn.gameObject.SetActive(true);
    }
    /// <summary>
    /// 当屏幕上进行单击操作时调用的函数
    /// </summary>
    /// <param name="gesture"></param>
    private void EasyTouch_On_SimpleTap(Gesture gesture)
    {
        Debug.Log("Control Operation is " + controlOperation.ToString());
        Debug.Log("Simple Tap!!!");
        //如果当前模型控制状态为动画
        if(controlOperation == Control_Operation.Animation)
        {
            // In animation mode, taps never change the selection; they only trigger model actions.
            On_SimpleTap_Animation(gesture);
            return;
        }
        //如果当前模型控制状态为非动画模式，则控制状态统一时自由操作模式
        controlOperation = Control_Operation.FreeOperation;
        //单击着陆在ui上
        if (gesture.pickedUIElement != null)
        {
            // A tap on UI leaves the selection as it is, after the mode has already been reset to
            // free.
            return;
        }
        //单击着陆在物体上
        if (gesture.pickedObject != null)
        {
            // Only objects whose tag is listed in tags can be selected. The AR object tag is added
            // to that list in Start and OnEnable.
            Debug.Log("Simple Tap , gesture.pickedObject is: " + gesture.pickedObject.name);
            //如果描述物体已加载的模型物体，则选中该物体
            if (tags.Contains(gesture.pickedObject.tag))
            {
                //如果已选择的物体不为空，则取消他的高亮选择状态
                if (selected_object != null)
                {
                    // The old selection is unhighlighted before selected_object changes, because
                    // setSelectObjectHightlight acts on whatever selected_object holds at the
                    // time.
                    setSelectObjectHightlight(false);
                }
                selected_object = gesture.pickedObject;
                // If neither the parent nor the grandparent has a SubInstanceInfo, the previous
                // parent transform is left in the field.
                getSelected_object_parent_transform();
                
                //高亮显示该物体
                setSelectObjectHightlight(true);
                //显示左右旋转按钮的UI
                controlRotateUi.SetActive(true);
                //有尺寸的物体显示测量按钮
                showMearsureBtn();
                // Re-enables both buttons and clears the press flags, so a new selection starts
                // with no held rotation and no locked button.
                right_Btn_EventTrigger.enabled = true;
                rightBtn.enabled = true;
                left_Btn_EventTrigger.enabled = true;
                leftBtn.enabled = true;
                isRightPressed = false;
                isLeftPressed = false;
                //监听在屏幕上双指滑动
                startListenSwipe(true);
            }
            //如果不是，则不高亮显示，隐藏左右旋转按钮UI
            else
            {
                // This runs before selected_object is cleared so the previous highlight is turned
                // off. The order matters because the method does nothing once selected_object is
                // null.
                setSelectObjectHightlight(false);
                controlRotateUi.SetActive(false);
                selected_object = null;
                selected_object_parent_transform = null;
                ARInterface.instance.measure_btn.gameObject.SetActive(false);
            }
        }
        //单击着陆在空余位置，去掉物体的高亮显示，同时隐藏左右旋转UI
        else
        {
            setSelectObjectHightlight(false);
            controlRotateUi.SetActive(false);
            selected_object = null;
            selected_object_parent_transform = null;
            ARInterface.instance.measure_btn.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 在动画状态下，模型的响应动作
    /// </summary>
    /// <param name="gesture"></param>
    private void On_SimpleTap_Animation(Gesture gesture)
    {
        // Tapping the selected model runs the SimpleAction component on it.
        if(gesture.pickedObject == selected_object)
        {
            selected_object.GetComponent<SimpleAction>().action();
        }
        else if (gesture.pickedObject != null && gesture.pickedObject.tag.Equals(StaticFunctionList.submodelanimation))
        {
            // Tapping a part tagged for sub-model animation asks the selected model's
            // MutipleAction to run the action named after that part, so part names serve as action
            // keys.
            selected_object.GetComponent<MutipleAction>().runAction(gesture.pickedObject.name);
        }
    }

    /// <summary>
    /// 设置被选中物体的高亮参数
    /// </summary>
    /// <param name="isHighlight"></param>
    public void setSelectObjectHightlight(bool isHighlight = false)
    {
        if(selected_object != null)
        {
            if(isHighlight)
            {
                // A HighlightableObject is added on the first highlight and reused afterwards.
                // Turning the highlight off never adds one.
                HighlightableObject ho = selected_object.GetComponent<HighlightableObject>();
                if (ho == null)
                {
                    selected_object.AddComponent<HighlightableObject>();
                    ho = selected_object.GetComponent<HighlightableObject>();
                }
                ho.ConstantOnImmediate(StaticFunctionList.selected_object_color);
            }
            else
            {
                HighlightableObject ho = selected_object.GetComponent<HighlightableObject>();
                if(ho != null)
                {
                    ho.ConstantOffImmediate();
                }
            }
        }
    }

    /// <summary>
    /// 拖动物体时调用的函数
    /// </summary>
    /// <param name="gesture"></param>
    public void EasyTouch_On_DragStart(Gesture gesture)
    {
        //控制状态是否为自动状态，并且选择的物体是否属于模型物体
        if (controlOperation == Control_Operation.FreeOperation && tags.Contains(gesture.pickedObject.tag))
        {
            // A drag only begins from free mode on an object with a selectable tag. The DragObject
            // mode then blocks swipes and further drag starts until DragEnd.
            controlOperation = Control_Operation.DragObject;
            //去掉原有物体的高亮显示
            if(selected_object != null)
            {
                // The highlight stays on when the already-selected object is dragged again, and
                // moves to the new object otherwise.
                if(selected_object != gesture.pickedObject)
                {
                    setSelectObjectHightlight(false);
                }
            }
            // The shared touch state is set to Drag here and back to Null in DragEnd.
            StaticFunctionList.mEasyTouchState = StaticFunctionList.EasyTouchState.Drag;
            //取得选择的物体对象
            selected_object = gesture.pickedObject;
            // Clearing this first means an object with no SubInstanceInfo ancestor ends up with no
            // movable transform, rather than keeping the previous model's.
            selected_object_parent_transform = null;
            getSelected_object_parent_transform();
            //设置选择的物体高亮显示
            setSelectObjectHightlight(true);
            controlRotateUi.SetActive(true);
            //计算射线投射点到物体中心的向量距离
            Ray ray = Camera.main.ScreenPointToRay(gesture.position);
            float rayDistance;
            if (floor_plane.Raycast(ray, out rayDistance))
            {
                // Example: with the parent at (1, 0, 2) and the floor hit at (1.5, 0, 2),
                // shift_pos is (-0.5, 0, 0). A later hit at (3, 0, 4) then places the parent at
                // (2.5, 0, 4).
                shift_pos = selected_object_parent_transform.position - ray.GetPoint(rayDistance);
            }
            // The recycle button UI plays forward here and backward in DragEnd. Both calls are
            // skipped in the measure view.
            if (UIManagement.instance != null && ARInterface.currentViewARorMeasure!= ViewARorMeasureEnum.Measure)
            {
                Debug.Log("recycle_btn_ui local move");
                UIManagement.instance.playForwardByID("recycle_btn_ui", "localmove");
            }
            else
            {
                Debug.Log("UIManagement.instance is null!!!!");
                Debug.Log("ARInterface.currentViewarormeasure is:"+ARInterface.currentViewARorMeasure.ToString());
            }
        }
    }

    /// <summary>
    /// 拖动物体时，调用的函数
    /// </summary>
    /// <param name="gesture"></param>
    public void EasyTouch_On_Drag(Gesture gesture)
    {
        if(controlOperation!=Control_Operation.DragObject)
        {
            // Drag updates arrive for every drag, but only a drag that claimed DragObject in
            // DragStart moves anything.
            return;
        }
        //射线投射
        Ray ray = Camera.main.ScreenPointToRay(gesture.position);
        float rayDistance;
        //根据gesture手势选择的地面物体修改物体位置
        if (floor_plane.Raycast(ray, out rayDistance))
        {
            // If the ray misses the floor plane, for example when it points at or above the
            // horizon, the model stays where it was.
            selected_object_parent_transform.position = ray.GetPoint(rayDistance) + shift_pos;
        }
    }

    /// <summary>
    /// 拖动物体结束是，调用的函数
    /// </summary>
    /// <param name="gesture"></param>
    public void EasyTouch_On_DragEnd(Gesture gesture)
    {
        if(controlOperation == Control_Operation.DragObject)
        {
            // Ending a drag re-enables both rotate buttons, returns to free mode and clears the
            // shared touch state before any deletion check.
            right_Btn_EventTrigger.enabled = true;
            rightBtn.enabled = true;
            left_Btn_EventTrigger.enabled = true;
            leftBtn.enabled = true;
            controlOperation = Control_Operation.FreeOperation;
            StaticFunctionList.mEasyTouchState = StaticFunctionList.EasyTouchState.Null;
            //如果用户手指移动到删除按钮上，则删除该模型物体
            if (StaticFunctionList.mTouchState == StaticFunctionList.TouchState.HoverOnDeleteButton)
            {
                // Deletion happens only if the touch state reports the finger over the delete
                // button at release. The picked object is deactivated, and if its model ancestor
                // has SubInstanceInfo, the clone is removed from its model info and the rotate UI
                // is hidden.
                if(gesture.pickedObject != null)
                {
                    gesture.pickedObject.SetActive(false);
                    if(selected_object_parent_transform != null)
                    {
                        SubInstanceInfo subinstanceinfo =selected_object_parent_transform.gameObject.GetComponent<SubInstanceInfo>();
                        if(subinstanceinfo != null)
                        {
                            subinstanceinfo.mModelInfo.removeCloneObject(selected_object_parent_transform.gameObject);
                            controlRotateUi.SetActive(false);
                            
                        }
                    }
                    //删除模型发出删除模型声音
                    gameObject.GetComponent<AudioSource>().Play();
                }
            }
            if (UIManagement.instance != null && ARInterface.currentViewARorMeasure != ViewARorMeasureEnum.Measure)
            {
                UIManagement.instance.playBackwardByID("recycle_btn_ui", "localmove");
            }
        }
    }

    /// <summary>
    /// 双击时模型物体回归到原点位置
    /// </summary>
    /// <param name="gesture"></param>
    private void EasyTouch_On_DoubleTap(Gesture gesture)
    {
        // A double tap resets the model in any mode, including animation.
        resetObjectPosition();
    }

    public void resetObjectPosition()
    {
        if (selected_object_parent_transform != null)
        {
            // Puts the model back at the world origin with zero rotation, which lies on
            // floor_plane.
            selected_object_parent_transform.position = new Vector3(0, 0, 0);
            selected_object_parent_transform.eulerAngles = new Vector3(0, 0, 0);
        }
    }

    /// <summary>
    /// 当此脚本不可用时停止监听
    /// </summary>
    private void OnDisable()
    {
        stopListenOperation();
    }

    private void OnDestroy()
    {
        // Disable and destroy both detach the handlers. Removing an absent handler does nothing,
        // so the second call after a disable is harmless.
        stopListenOperation();
    }

    /// <summary>
    /// 取得选中物体的父对象
    /// </summary>
    private bool getSelected_object_parent_transform()
    {
        if(selected_object == null)
        {
            return false;
        }
        // Looks at most two levels up, parent first and then grandparent. It needs selected_object
        // to have a parent, and also a grandparent when the parent lacks the component. With no
        // match it returns false and leaves the field unchanged.
        if (selected_object.transform.parent.gameObject.GetComponent<SubInstanceInfo>() != null)
        {
            selected_object_parent_transform = selected_object.transform.parent;
            return true;
        }
        else if(selected_object.transform.parent.parent.gameObject.GetComponent<SubInstanceInfo>() != null)
        {
            selected_object_parent_transform = selected_object.transform.parent.parent;
            return true;
        }
        return false;
    }

    /// <summary>
    /// 根据点击情况，判断是否在点击物体时量取物体的尺寸
    /// 如果是，则显示为物体的量取结果；
    /// 如果不是，则显示为物体的尺寸
    /// </summary>
    public void showMeasureResult()
    {
        if(selected_object != null)
        {
            // Repeats the parent-then-grandparent lookup from selected_object instead of reading
            // the stored parent transform.
            SubInstanceInfo subobjinfo = selected_object.transform.parent.gameObject.GetComponent<SubInstanceInfo>();
            if(subobjinfo == null)
            {
                subobjinfo = selected_object.transform.parent.parent.gameObject.GetComponent<SubInstanceInfo>();
            }
            if(subobjinfo != null)
            {
                subobjinfo.changeDisplayMeasureOrFurniture();
            }
        }
    }

    public void showMearsureBtn()
    {
        if(selected_object != null)
        {
            SubInstanceInfo subobjinfo = selected_object.transform.parent.gameObject.GetComponent<SubInstanceInfo>();
            if (subobjinfo == null)
            {
                subobjinfo = selected_object.transform.parent.parent.gameObject.GetComponent<SubInstanceInfo>();
            }
            if (subobjinfo != null)
            {
                // Both dimensions must be positive. A model with length 0 or width 0 gets no
                // measure button.
                if (subobjinfo.mModelInfo.length > 0 && subobjinfo.mModelInfo.width > 0)
                {
                    ARInterface.instance.measure_btn.gameObject.SetActive(true);
                }
                else
                {
                    ARInterface.instance.measure_btn.gameObject.SetActive(false);
                }
            }
            else
            {
                ARInterface.instance.measure_btn.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    ///  控制模型的方式
    /// </summary>
    public enum Control_Operation
    {
        /// <summary>
        /// The modes are exclusive, and each gesture handler checks this value to decide whether to
        /// act.
        /// </summary>
        FreeOperation, DragObject, TwoFingerSwipe,Animation,NoOperation
    }
    /// <summary>
    /// 模型数目，单个或者多个
    /// </summary>
    public enum SceneMode
    {
        Single,Multiple
    }
}
