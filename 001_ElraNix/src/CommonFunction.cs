/*
 * Extension that tells whether a string has real content, treating null, blank text and the word
 * "null" as empty.
 */
using UnityEngine;
using ElraNix.Data;
using System;
using EnhancedScrollerDemos.MultipleCellTypesDemo;
public static class CommonFunction
{
    public static bool CheckStringNull(this string str)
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
        // The check ignores case, so " NULL " or "Null" also counts as empty and returns false.
        if (str.Trim().ToLower().Equals("null"))
        {
            return false;
        }
        return true;
    }

}
