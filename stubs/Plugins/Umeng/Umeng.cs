// Stand-in for the Umeng analytics SDK: plain, it logs what would be reported; not Umeng's code.
using UnityEngine;

namespace Umeng
{
    public class Analytics
    {
        public static void StartWithAppKeyAndChannelId(string appKey, string channelId) { Debug.Log("Umeng start " + appKey + " channel " + channelId); }
    }

    public class GA : Analytics
    {
        public static void StartLevel(string level) { Debug.Log("Umeng level start " + level); }
    }
}
