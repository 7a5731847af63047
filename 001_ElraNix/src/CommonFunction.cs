using FairyGUI;
using UnityEngine;
using MrChun.HPUtils;
using MrChun.HPGUI;
using ElraNix.Data;
using System;
using ARLocation;
using UnityEngine.XR.iOS;
using EnhancedScrollerDemos.ExampleDemos;
using EnhancedScrollerDemos.PullToRefresh;
using EnhancedScrollerDemos.DynamicScroll;
using EnhancedScrollerDemos.MultipleCellTypesDemo;
public class CommonFunction
{
    /// <summary>
    /// Returns true only for usable text. Null, blank and whitespace-only strings, and the word
    /// "null" in any letter case after trimming, all return false.
    /// </summary>
    public static bool CheckStringNull(string str)
    {
        if (str == null)
        {
            return false;
        }

        if (str.Trim().Equals(""))
        {
            return false;
        }
        if (str.Trim().Equals("null"))
        {
            return false;
        }
        if (str.Trim().ToLower().Equals("null"))
        {
            return false;
        }
        return true;
    }

}
