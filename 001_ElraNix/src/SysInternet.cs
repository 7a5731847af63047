/*
 * Exposes the platform's current network reachability through a static property.
 */
using UnityEngine;

public static class SysInternet
{
    public static NetworkReachability InternetReachability
    {
        get
        {
            return Application.internetReachability;
        }
    }
}
