/*
 * Holds the landline prefixes that AreaCode accepts and tests a number's first three digits
 * against them.
 */
using UnityEngine;

public class InitConstant : MonoBehaviour {
    /// <summary>
    /// 固话区号
    /// </summary>
    public static string[] codes;

    /// <summary>
    /// codes is filled here, so AreaCode needs an InitConstant to have been enabled first.
    /// </summary>
    void OnEnable()
    {
        //固话区号
        codes = new string[] { 
            "010", "020",
            "021", "022", "023", "024", "025", "026", "027", "028", "029",
            "852", "853"
        };
    }


    /// <summary>
    /// 根据号码判断是否能拨打
    /// </summary>
    /// <param name="num"></param>
    /// <returns></returns>
    public static bool AreaCode(string num)
    {
        if (num == null || num.Length < 3)
            return false;
        // E.g. "0215551234" gives "021", a match; "0755..." gives "075", no match.
        num = num.Substring(0, 3);
        foreach (string code in codes)
        {
            if (num == code)
            {
                return true;
            }
        }
        return false;
    }

    
}
