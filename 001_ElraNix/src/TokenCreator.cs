/*
 * Builds a token string from a device ID. The ID is padded and cut to 10 characters, then joined
 * with two random two-digit codes and the Unix-second start of the current UTC hour. createToken
 * relies on GetMD5 for the lowercase hex digest of that string and cuts part of it into the token.
 * The component calls createToken once, in Start, with the default ID.
 */
using System;
using UnityEngine;
using System.Security.Cryptography;

// Token生成方式：1.以DeviceID + "6666666666"截取前10位字符作为新的DeviceID
// 2.生成两个10～98的随机数 code1、code2
// 3.取当前UTC整点时间的时间戳（秒）
// 4.拼接字符串 sourceStr = (code1*100+code2 + DeviceID + 时间戳)
// 5.MD5 32位小写加密 sourceStr 得到 tar
// 6.拼接 code1 + tar从第8位起的16位 + code2 + deviceId + deviceId长度（不足两位补0）

public class TokenCreator : MonoBehaviour
{

    /// <summary>
    /// Epoch base used to turn the hour start into seconds.
    /// </summary>
    public static DateTime BaseTime = new DateTime(1970, 1, 1);

    public static string getDeviceId()
    {
        return null;
    }
    public static string createToken(string deviceID = "test548736")
    {
        string baseDeviceId = deviceID + "6666666666";

        // The padding guarantees Substring has 10 characters: a longer ID keeps its first 10, and
        // "abc" becomes "abc6666666".
        deviceID = baseDeviceId.Substring(0, 10);

        string returnStr = "";
        // code1  生成两位随机数字（10～98）
        int code1 = UnityEngine.Random.Range(10, 99);
                                                     // code2
        int code2 = UnityEngine.Random.Range(10, 99);
                                                      // 当前的时间戳, 分和秒为0
        DateTime now = System.DateTime.UtcNow;
        // Dropping minutes and seconds gives every call in the same UTC hour the same timestamp;
        // for example, 14:37:12 becomes 14:00:00. Ticks are 100 ns, so dividing the difference by
        // 10,000,000 gives seconds.
        DateTime newTime = new DateTime(now.Year, now.Month, now.Day,
                now.Hour, 0, 0);
        //取时间差, 单位: 秒
        long timestamp = (newTime.Ticks - BaseTime.Ticks) / 10000000;
        Debug.Log("Current Time Stamp: " + timestamp);

        // Random.Range with int bounds excludes 99, so both codes have two digits and code1 × 100
        // + code2 just writes them side by side: 23 and 57 give "2357".
        string sourceStr = (code1 * 100 + code2).ToString() +
                          deviceID + (timestamp).ToString();

        //加密 
        //MD5 32位字符的小写加密字符串sourceStr

        // 转为标准字符串tar
        string tar = GetMD5(sourceStr);

        //拼接字符串
        if ((deviceID.Length / 10) > 0)
        {
            // deviceID is always 10 characters here, so the suffix is "10". The token is then 2 +
            // 16 + 2 + 10 + 2 = 32 characters, with the 16 taken from digest positions 8 to 23.
            returnStr = code1 + tar.Substring(8, 16) + code2 + deviceID + deviceID.Length;
        }
        else
        {
            returnStr = code1 + tar.Substring(8, 16) + code2 + deviceID + "0" + deviceID.Length;
        }
        Debug.Log("Token created");
        return returnStr;
    }
    public static string GetMD5(string _sData)
    {

        // Hashes the UTF-8 bytes, turns each of the 16 digest bytes into two hex digits, padding
        // 0x0A to "0A", and yields 32 characters.
        byte[] StrRes = System.Text.Encoding.UTF8.GetBytes(_sData);

        byte[] iStrRes;
        MD5 iMD5 = new MD5CryptoServiceProvider();

        iStrRes = iMD5.ComputeHash(StrRes);
        iMD5.Clear();
        string _sTmp = "";
        for (int i = 0; i < iStrRes.Length; i++)
        {
            _sTmp += iStrRes[i].ToString("X").PadLeft(2, '0');
        }
        string _sRes = _sTmp.ToLower();   //.ToLower()是转换成 小写
        return _sRes;

    }

    void Start()
    {
        // Runs once with the default ID, and the result is discarded.
        createToken();
    }


    void Update()
    {

    }
}
