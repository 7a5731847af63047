// Stand-in for EasyTouch (static gesture events and the ETC joystick input); not EasyTouch's code. The host player
// raises the gestures: swipe, tap, doubletap and drag commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Gesture carries only these fields, whereas EasyTouch's Gesture has many more, such as touch
/// count, swipe length and action time; fingerIndex is never set here, so every gesture reports
/// finger 0.
/// </summary>
public class Gesture
{
    public int fingerIndex;
    public Vector2 position;
    public Vector2 deltaPosition;
    public EasyTouch.SwipeDirection swipe;
    public GameObject pickedObject;
    public GameObject pickedUIElement;
    public bool isOverGui;
}

/// <summary>
/// Gestures here never come from real touches: the events fire only when the Raise methods run,
/// driven by the player commands registered below, whereas EasyTouch detects them from screen
/// input.
/// </summary>
public static class EasyTouch
{
    public enum SwipeDirection { None, Left, Right, Up, Down }

    public delegate void TouchStartHandler(Gesture gesture);
    public delegate void TouchDownHandler(Gesture gesture);
    public delegate void TouchUpHandler(Gesture gesture);
    public delegate void SimpleTapHandler(Gesture gesture);
    public delegate void DoubleTapHandler(Gesture gesture);
    public delegate void DragStartHandler(Gesture gesture);
    public delegate void DragHandler(Gesture gesture);
    public delegate void DragEndHandler(Gesture gesture);
    public delegate void SwipeEndHandler(Gesture gesture);
    public delegate void SwipeStart2FingersHandler(Gesture gesture);
    public delegate void Swipe2FingersHandler(Gesture gesture);
    public delegate void SwipeEnd2FingersHandler(Gesture gesture);

    public static event TouchStartHandler On_TouchStart;
    public static event TouchDownHandler On_TouchDown;
    public static event TouchUpHandler On_TouchUp;
    public static event SimpleTapHandler On_SimpleTap;
    public static event DoubleTapHandler On_DoubleTap;
    public static event DragStartHandler On_DragStart;
    public static event DragHandler On_Drag;
    public static event DragEndHandler On_DragEnd;
    public static event SwipeEndHandler On_SwipeEnd;
    public static event SwipeStart2FingersHandler On_SwipeStart2Fingers;
    public static event Swipe2FingersHandler On_Swipe2Fingers;
    public static event SwipeEnd2FingersHandler On_SwipeEnd2Fingers;

    const int Steps = 5;
    static Vector2 Centre { get { return new Vector2(Screen.width / 2f, Screen.height / 2f); } }

    // A UI element (it has a RectTransform) is picked as pickedUIElement over the GUI; anything else as the 3D pickedObject.
    static Gesture At(GameObject target, Vector2 position)
    {
        bool ui = target != null && target.transform is RectTransform;
        return new Gesture { position = position, pickedObject = ui ? null : target, pickedUIElement = ui ? target : null, isOverGui = ui };
    }

    static SwipeDirection Direction(Vector2 d)
    {
        if (d == Vector2.zero) return SwipeDirection.None;
        return Math.Abs(d.x) >= Math.Abs(d.y) ? (d.x < 0 ? SwipeDirection.Left : SwipeDirection.Right) : (d.y < 0 ? SwipeDirection.Down : SwipeDirection.Up);
    }

    /// <summary>A finger swipe across the middle of the screen (left, right, up or down); with two fingers, the two-finger swipe events.</summary>
    public static void RaiseSwipe(string direction, int fingers = 1)
    {
        if (!Enum.TryParse(direction, true, out SwipeDirection dir) || dir == SwipeDirection.None) throw new ArgumentException("swipe left|right|up|down");
        float len = Screen.height / 4f;
        var delta = dir == SwipeDirection.Left ? new Vector2(-len, 0) : dir == SwipeDirection.Right ? new Vector2(len, 0) : dir == SwipeDirection.Up ? new Vector2(0, len) : new Vector2(0, -len);
        var start = Centre;
        if (fingers >= 2)
        {
            On_SwipeStart2Fingers?.Invoke(At(null, start));
            for (int i = 1; i <= Steps; i++) On_Swipe2Fingers?.Invoke(new Gesture { position = start + delta * ((float)i / Steps), deltaPosition = delta / Steps, swipe = dir });
            On_SwipeEnd2Fingers?.Invoke(new Gesture { position = start + delta, swipe = dir });
            return;
        }
        On_TouchStart?.Invoke(At(null, start));
        for (int i = 1; i <= Steps; i++)
        {
            var step = At(null, start + delta * ((float)i / Steps));
            step.deltaPosition = delta / Steps;
            On_TouchDown?.Invoke(step);
        }
        var end = At(null, start + delta);
        end.swipe = dir;
        On_SwipeEnd?.Invoke(end);
        On_TouchUp?.Invoke(At(null, start + delta));
    }

    public static void RaiseTap(GameObject target)
    {
        On_TouchStart?.Invoke(At(target, Centre));
        On_TouchDown?.Invoke(At(target, Centre));
        On_TouchUp?.Invoke(At(target, Centre));
        On_SimpleTap?.Invoke(At(target, Centre));
    }

    public static void RaiseDoubleTap(GameObject target)
    {
        for (int i = 0; i < 2; i++)
        {
            On_TouchStart?.Invoke(At(target, Centre));
            On_TouchUp?.Invoke(At(target, Centre));
        }
        On_DoubleTap?.Invoke(At(target, Centre));
    }

    /// <summary>A finger drag starting on the target: EasyTouch drags a 3D object (a UI element gets a swipe), and the
    /// UI's drag handlers (the target or its nearest parent that takes drags) get begin/drag/end as the event system sends them.</summary>
    public static void RaiseDrag(GameObject target, float dx, float dy, GameObject onto = null)
    {
        var start = Centre;
        var delta = new Vector2(dx, dy);
        Transform handler = null;
        for (var t = target == null ? null : target.transform; t != null && handler == null; t = t.parent) if (Takes(t.gameObject)) handler = t;
        var data = new PointerEventData(EventSystem.current) { pointerPress = target, position = start };
        var first = At(target, start);
        bool ui = first.isOverGui;
        On_TouchStart?.Invoke(first);
        if (!ui) On_DragStart?.Invoke(Picked(target, start));
        if (handler != null) foreach (var h in handler.GetComponents<IBeginDragHandler>()) h.OnBeginDrag(data);
        for (int i = 1; i <= Steps; i++)
        {
            var pos = start + delta * ((float)i / Steps);
            data.delta = delta / Steps;
            data.position = pos;
            var step = At(target, pos);
            step.deltaPosition = delta / Steps;
            On_TouchDown?.Invoke(step);
            if (!ui) On_Drag?.Invoke(Picked(target, pos));
            if (handler != null) foreach (var h in handler.GetComponents<IDragHandler>()) h.OnDrag(data);
        }
        var end = start + delta;
        // a drop onto a UI element: the finger enters it before it lifts, and leaves it after
        if (onto != null) foreach (var h in onto.GetComponents<IPointerEnterHandler>()) h.OnPointerEnter(data);
        if (handler != null) foreach (var h in handler.GetComponents<IEndDragHandler>()) h.OnEndDrag(data);
        if (!ui) On_DragEnd?.Invoke(Picked(target, end));
        else
        {
            var swipe = At(target, end);
            swipe.swipe = Direction(delta);
            On_SwipeEnd?.Invoke(swipe);
        }
        On_TouchUp?.Invoke(At(target, end));
        if (onto != null) foreach (var h in onto.GetComponents<IPointerExitHandler>()) h.OnPointerExit(data);
    }

    static Gesture Picked(GameObject target, Vector2 position) { var g = At(target, position); g.pickedObject = target; return g; }
    static bool Takes(GameObject go) { return go.GetComponents<IBeginDragHandler>().Length + go.GetComponents<IDragHandler>().Length + go.GetComponents<IEndDragHandler>().Length > 0; }

    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
    static void RegisterCommands()
    {
        PlayerCommands.Handlers["swipe"] = a => { RaiseSwipe(a.Length > 0 ? a[0] : "", a.Length > 1 ? int.Parse(a[1]) : 1); return true; };
        PlayerCommands.Handlers["tap"] = a => { RaiseTap(Find(string.Join(" ", a))); return true; };
        PlayerCommands.Handlers["doubletap"] = a => { RaiseDoubleTap(Find(string.Join(" ", a))); return true; };
        PlayerCommands.Handlers["drag"] = a =>
        {
            if (a.Length < 3) throw new ArgumentException("drag PATH DX DY");
            RaiseDrag(Find(string.Join(" ", a.Take(a.Length - 2))), float.Parse(a[a.Length - 2], CultureInfo.InvariantCulture), float.Parse(a[a.Length - 1], CultureInfo.InvariantCulture));
            return true;
        };
        PlayerCommands.Handlers["drop"] = a => { RaiseDrag(Find(a[0]), 0, 0, Find(a[1])); return true; };
    }

    static GameObject Find(string path) { return PlayerCommands.Resolve(path) ?? throw new ArgumentException("no object " + path); }
}

/// <summary>The on-screen joysticks: each axis reads what the player set with `joystick AXIS VALUE` (0 until then).</summary>
public class ETCInput : MonoBehaviour
{
    static readonly Dictionary<string, float> s_axes = new Dictionary<string, float>();
    /// <summary>
    /// The value returned is the last one set by the joystick command, or 0 for an axis never set,
    /// instead of being read from an on-screen joystick as in ETCInput.
    /// </summary>
    public static float GetAxisSpeed(string axisName) { return s_axes.TryGetValue(axisName, out var value) ? value : 0f; }

    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
    static void RegisterCommand()
    {
        PlayerCommands.Handlers["joystick"] = a => { s_axes[a[0]] = float.Parse(a[1], CultureInfo.InvariantCulture); return true; };
    }
}
