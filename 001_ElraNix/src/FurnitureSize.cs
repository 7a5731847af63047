using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 测量界面上显示家具的长和宽（毫米）
/// </summary>
public class FurnitureSize : MonoBehaviour
{
    public static FurnitureSize instance;
    public Text size_text;

    void Awake()
    {
        // The last instance to wake owns the static reference.
        instance = this;
    }

    /// <summary>
    /// 显示量取的尺寸
    /// </summary>
    public void setSize(int _length, int _width)
    {
        size_text.text = "长" + _length + "×宽" + _width + " (mm)";
    }

    /// <summary>
    /// 显示家具本身的尺寸
    /// </summary>
    public void refresh_size(float _length, float _width)
    {
        // The casts drop the fraction toward zero: 1234.9 shows as 1234.
        setSize((int)_length, (int)_width);
    }
}
