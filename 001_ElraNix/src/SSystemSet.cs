/*
 * Keeps the download-only-on-Wi-Fi option in PlayerPrefs as 1 or 0 and mirrors it in
 * UserConfig.downFileOnlyWifi.
 */
using UnityEngine;

public static class SSystemSet
{
    /// <summary>
    /// Unity calls this once on startup with no caller needed; when no key is saved, the option
    /// defaults to false.
    /// </summary>
    [RuntimeInitializeOnLoadMethod]
    public static void InitDownFileOnlyWifi()
    {
        if (PlayerPrefs.HasKey("DownFileOnlyWifi"))
        {
            ElraNix.DataNotConfuser.UserConfig.downFileOnlyWifi = PlayerPrefs.GetInt("DownFileOnlyWifi") == 1;
        }
        else
        {
            ElraNix.DataNotConfuser.UserConfig.downFileOnlyWifi = false;
        }
    }

    public static void SaveDownFileOnlyWifiState()
    {
        int state = 0;
        if (ElraNix.DataNotConfuser.UserConfig.downFileOnlyWifi)
        {
            state = 1;
        }
        PlayerPrefs.SetInt("DownFileOnlyWifi", state);
    }
}
