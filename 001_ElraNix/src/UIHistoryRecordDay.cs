/*
 * Shows a history-record day label built from a yyyymmdd string.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// u详细说明：历史记录日
/// </summary>

public class UIHistoryRecordDay : MonoBehaviour
{
    [SerializeField]
    private Text m_pDate;

    /// <summary>
    /// 设置日期
    /// </summary>
    /// <param name="yyyymmdd"></param>
    public void SetDate(string yyyymmdd)
    {
        // Needs at least 8 characters, or Substring throws. It uses characters 0–3, 4–5 and 6–7,
        // each followed by the year, month or day character.
        m_pDate.text = yyyymmdd.Substring(0, 4) + "年" + yyyymmdd.Substring(4, 2) + "月" + yyyymmdd.Substring(6, 2) + "日";
    }
}
