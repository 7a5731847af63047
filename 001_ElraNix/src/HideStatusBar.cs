using UnityEngine;

/// <summary>
/// Status bar state.
/// </summary>
class ApplicationChrome
{

    /// <summary>
    /// The status bar and the navigation bar can be in one of several state.
    /// </summary>
    public enum States
    {

        /// <summary>
        /// The state of the status/navigation bar is not set.
        /// </summary>
        Unknown,

        /// <summary>
        /// The status/navigation bar is visible and is away from content.  The default value of the bar has its background color.
        /// </summary>
        Visible,

        /// <summary>
        /// The status/navigation bar is visible but is drawn above the content.
        /// </summary>
        VisibleOverContent,

        /// <summary>
        /// Same as 'VisibleOverContent', but is transparent.
        /// </summary>
        TranslucentOverContent,

        /// <summary>
        /// The state of the status/navigation bar is hidden.
        /// </summary>
        Hidden,
    };
    private const uint DEFAULT_BACKGROUND_COLOR = 0xFF000000;
    private const int VIEW_SYSTEM_UI_FLAG_VISIBLE = 0;
    private const int VIEW_SYSTEM_UI_FLAG_LOW_PROFILE = 1;
    private const int VIEW_SYSTEM_UI_FLAG_HIDE_NAVIGATION = 2;
    private const int VIEW_SYSTEM_UI_FLAG_FULLSCREEN = 4;
    private const int VIEW_SYSTEM_UI_FLAG_LAYOUT_STABLE = 256;
    private const int VIEW_SYSTEM_UI_FLAG_LAYOUT_HIDE_NAVIGATION = 512;
    private const int VIEW_SYSTEM_UI_FLAG_LAYOUT_FULLSCREEN = 1024;
    private const int VIEW_SYSTEM_UI_FLAG_IMMERSIVE = 2048;
    private const int VIEW_SYSTEM_UI_FLAG_IMMERSIVE_STICKY = 4096;
    /// <summary>
    /// Window flags go to Window.setFlags, not to setSystemUiVisibility. FULLSCREEN (1024),
    /// FORCE_NOT_FULLSCREEN (2048) and LAYOUT_IN_SCREEN (256) share their numbers with view flags
    /// above, but not their meaning.
    /// </summary>
    private static int WINDOW_FLAG_FULLSCREEN = 0x00000400;
    private static int WINDOW_FLAG_FORCE_NOT_FULLSCREEN = 0x00000800;
    private static int WINDOW_FLAG_LAYOUT_IN_SCREEN = 0x00000100;
    private static int WINDOW_FLAG_TRANSLUCENT_STATUS = 0x04000000;
    private static int WINDOW_FLAG_TRANSLUCENT_NAVIGATION = 0x08000000;
    /// <summary>
    /// 0x80000000 is larger than int.MaxValue, so the unchecked cast wraps it to int.MinValue. That
    /// keeps the sign bit as the flag, as a Java int expects.
    /// </summary>
    private static int WINDOW_FLAG_DRAWS_SYSTEM_BAR_BACKGROUNDS = unchecked((int)(0x80000000));
    /// <summary>
    /// These hold the last values sent to Java and start at 0. An all-zero request therefore sends
    /// nothing until a non-zero value has been sent.
    /// </summary>
    private static int systemUiVisibilityValue;
    private static int flagsValue;
    /// <summary>
    /// Unknown matches no case in the switches, so the bar adds no flags of its own until a real
    /// state is set.
    /// </summary>
    private static States _statusBarState = States.Unknown;
    private static States _navigationBarState = States.Unknown;

    /// <summary>
    /// Color is only supported when Android >= Lollipop.
    /// </summary>
    private static uint _statusBarColor = DEFAULT_BACKGROUND_COLOR;

    /// <summary>
    /// Color is only supported when Android >= Lollipop.
    /// </summary>
    private static uint _navigationBarColor = DEFAULT_BACKGROUND_COLOR;
    private static bool _isStatusBarTranslucent;
    private static bool _isNavigationBarTranslucent;
    private static bool _dimmed;

    /// <summary>
    /// Runs on first access to the class. With the default fields both computed values are 0 and
    /// equal the cached values, so no Java call is made; only Screen.fullScreen is switched off.
    /// </summary>
    static ApplicationChrome()
    {
        applyUIStates();
    }

    private static void applyUIStates()
    {
        applyUIStatesAndroid();  //这里是Android方面的，需要其他平台自己实现
    }

    private static void applyUIColors()
    {
        applyUIColorsAndroid();
    }

    private static void applyUIStatesAndroid()
    {
        // Both values are rebuilt from scratch on every apply, so bits from an earlier state never
        // carry over.
        int windowFlags = 0;
        int systemUiVisibility = 0;
        if (_dimmed)
        {
            systemUiVisibility |= VIEW_SYSTEM_UI_FLAG_LOW_PROFILE;
        }
        // The flag for drawing bar backgrounds is needed only when either color differs from the
        // default.
        if (_navigationBarColor != DEFAULT_BACKGROUND_COLOR
                || _statusBarColor != DEFAULT_BACKGROUND_COLOR)
        {
            windowFlags |= WINDOW_FLAG_DRAWS_SYSTEM_BAR_BACKGROUNDS;
        }

        switch (_statusBarState)
        {
            case States.Visible:
                _isStatusBarTranslucent = false;
                windowFlags |= WINDOW_FLAG_FORCE_NOT_FULLSCREEN;
                break;
            case States.VisibleOverContent:
                _isStatusBarTranslucent = false;
                windowFlags |= WINDOW_FLAG_FORCE_NOT_FULLSCREEN | WINDOW_FLAG_LAYOUT_IN_SCREEN;
                systemUiVisibility |= VIEW_SYSTEM_UI_FLAG_LAYOUT_FULLSCREEN;
                break;
            case States.TranslucentOverContent:
                _isStatusBarTranslucent = true;
                windowFlags |= WINDOW_FLAG_FORCE_NOT_FULLSCREEN | WINDOW_FLAG_LAYOUT_IN_SCREEN
                    | WINDOW_FLAG_TRANSLUCENT_STATUS;
                systemUiVisibility |= VIEW_SYSTEM_UI_FLAG_LAYOUT_FULLSCREEN;
                break;
            case States.Hidden:
                windowFlags |= WINDOW_FLAG_FULLSCREEN | WINDOW_FLAG_LAYOUT_IN_SCREEN;
                // _isStatusBarTranslucent is not reset in this case. Moving from
                // TranslucentOverContent to Hidden keeps the translucent-status flag, while moving
                // from Visible does not.
                if (_isStatusBarTranslucent)
                {
                    windowFlags |= WINDOW_FLAG_TRANSLUCENT_STATUS;
                }
                break;
        }

        switch (_navigationBarState)
        {
            case States.Visible:
                _isNavigationBarTranslucent = false;
                systemUiVisibility |= VIEW_SYSTEM_UI_FLAG_LAYOUT_STABLE;
                break;
            case States.VisibleOverContent:
                _isNavigationBarTranslucent = false;
                systemUiVisibility |= VIEW_SYSTEM_UI_FLAG_LAYOUT_STABLE
                    | VIEW_SYSTEM_UI_FLAG_LAYOUT_HIDE_NAVIGATION;
                break;
            case States.TranslucentOverContent:
                _isNavigationBarTranslucent = true;
                windowFlags |= WINDOW_FLAG_TRANSLUCENT_NAVIGATION;
                systemUiVisibility |= VIEW_SYSTEM_UI_FLAG_LAYOUT_STABLE
                    | VIEW_SYSTEM_UI_FLAG_LAYOUT_HIDE_NAVIGATION;
                break;
            case States.Hidden:
                systemUiVisibility |= VIEW_SYSTEM_UI_FLAG_HIDE_NAVIGATION
                    | VIEW_SYSTEM_UI_FLAG_FULLSCREEN
                    | VIEW_SYSTEM_UI_FLAG_IMMERSIVE_STICKY;
                // As with the status bar, Hidden keeps whatever translucency the previous
                // navigation state left behind.
                if (_isNavigationBarTranslucent)
                {
                    windowFlags |= WINDOW_FLAG_TRANSLUCENT_NAVIGATION;
                }
                break;
        }

        // force not fullscreen
        if (Screen.fullScreen)
        {
            Screen.fullScreen = false;
        }


        setFlags(windowFlags);
        setSystemUiVisibility(systemUiVisibility);
    }

    /// <summary>
    /// Android window and view calls must run on the UI thread. The delegate is wrapped in a Java
    /// Runnable and posted to the current activity.
    /// </summary>
    private static void runOnAndroidUiThread(System.Action target)
    {
        using (var playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        using (var playerActivity = playerClass.GetStatic<AndroidJavaObject>("currentActivity"))
        {
            playerActivity.Call("runOnUiThread", new AndroidJavaRunnable(target));
        }
    }

    private static void setSystemUiVisibility(int value)
    {
        // The Java round-trip is skipped when the value has not changed.
        if (systemUiVisibilityValue != value)
        {
            // The field is stored before posting because the runnable reads it when it runs, not
            // when it is queued. A second change made before it runs sends the newer value.
            systemUiVisibilityValue = value;
            ApplicationChrome.runOnAndroidUiThread(setSystemUiVisibilityInThread);
        }
    }

    private static void setSystemUiVisibilityInThread()
    {
        using (var playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        using (var playerActivity = playerClass.GetStatic<AndroidJavaObject>("currentActivity"))
        using (var playerWindow = playerActivity.Call<AndroidJavaObject>("getWindow"))
        using (var playerView = playerWindow.Call<AndroidJavaObject>("getDecorView"))
        {
            playerView.Call("setSystemUiVisibility", systemUiVisibilityValue);
        }
    }

    private static void setFlags(int value)
    {
        if (flagsValue != value)
        {
            flagsValue = value;
            ApplicationChrome.runOnAndroidUiThread(setFlagsInThread);
        }
    }

    private static void setFlagsInThread()
    {
        using (var playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        using (var playerActivity = playerClass.GetStatic<AndroidJavaObject>("currentActivity"))
        using (var playerWindow = playerActivity.Call<AndroidJavaObject>("getWindow"))
        {
            // A mask of -1 covers every bit, so all window flags are replaced by this value and
            // any flag not in it is cleared.
            playerWindow.Call("setFlags", flagsValue, -1);
        }
    }

    private static void applyUIColorsAndroid()
    {
        runOnAndroidUiThread(applyUIColorsAndroidInThread);
    }

    private static void applyUIColorsAndroidInThread()
    {
        using (var playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        using (var playerActivity = playerClass.GetStatic<AndroidJavaObject>("currentActivity"))
        using (var playerWindow = playerActivity.Call<AndroidJavaObject>("getWindow"))
        {
            // The uint-to-int cast keeps the ARGB bits unchanged. Colors with the top bit set
            // become negative ints, the form Android expects.
            playerWindow.Call("setStatusBarColor", (int)_statusBarColor);
            playerWindow.Call("setNavigationBarColor", (int)_navigationBarColor);
        }
    }

    /// <summary>
    /// Gets or sets the navigation bar state.
    /// </summary>
    public static States navigationBarState
    {
        get
        {
            return _navigationBarState;
        }
        set
        {
            if (_navigationBarState != value)
            {
                _navigationBarState = value;
                applyUIStates();
            }
        }
    }

    /// <summary>
    /// Gets or sets the status bar state.
    /// </summary>
    public static States statusBarState
    {
        get
        {
            return _statusBarState;
        }
        set
        {
            if (_statusBarState != value)
            {
                _statusBarState = value;
                // Only this setter catches and logs failures. The other setters let exceptions
                // from applying the state propagate.
                try
                {
                    applyUIStates();
                }
                catch (System.Exception ex)
                {
                    Debug.Log("###" + ex);
                }
            }
        }
    }

    /// <summary>
    /// Gets or sets whether the status bar and navigation bar are "dimmed".
    /// </summary>
    /// <value><c>true</c> if dimmed; otherwise, <c>false</c>.</value>
    public static bool dimmed
    {
        get
        {
            return _dimmed;
        }
        set
        {
            if (_dimmed != value)
            {
                _dimmed = value;
                applyUIStates();
            }
        }
    }

    /// <summary>
    /// Gets or sets the color of the status bar. This value is supported only when Android >= Lollipop (API
    /// level 21)
    /// </summary>
    public static uint statusBarColor
    {
        get
        {
            return _statusBarColor;
        }
        set
        {
            if (_statusBarColor != value)
            {
                _statusBarColor = value;
                // States are reapplied after the colors because the bar-background flag depends on
                // whether either color still equals the default.
                applyUIColors();
                applyUIStates();
            }
        }
    }

    /// <summary>
    /// Gets or sets the color of the navigation bar. This value is supported only when Android >= Lollipop (API level
    /// 21).
    /// </summary>
    public static uint navigationBarColor
    {
        get
        {
            return _navigationBarColor;
        }
        set
        {
            if (_navigationBarColor != value)
            {
                _navigationBarColor = value;
                applyUIColors();
                applyUIStates();
            }
        }
    }
}

public class TestStatusBar : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void hideBar()
    {


    }

    public void displayBar()
    {
        ApplicationChrome.statusBarState = ApplicationChrome.States.Visible;
    }
}
