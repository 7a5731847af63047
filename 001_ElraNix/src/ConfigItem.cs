/*
 * Static global flags: a region marker, a screen-sleep switch and an SDK switch.
 */
using UnityEngine;

public class ConfigItem {

	public static bool TW_STATE=true;//台湾与中国大陆的区分标记

    public static bool ScreenNeverSleep = true;
    public static bool MojingSDKActive = true;
}
