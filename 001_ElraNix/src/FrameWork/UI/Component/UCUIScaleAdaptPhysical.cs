/*
 * Once, 0.1 s after Start, widens this RectTransform's sizeDelta by how much the nearest parent
 * CanvasScaler's reference width exceeds the screen width. Only an axis whose sizeDelta is exactly
 * 1 is changed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace FrameWork.UI.Component
{
    /// <summary>
    /// 让SizeDelta 跟随UIScaler 拉伸
    /// </summary>
    public class UCUIScaleAdaptPhysical : MonoBehaviour
    {
        IEnumerator Start()
        {
            //在其他程序自适应之后运行
            yield return new WaitForSeconds(0.1f);

            RectTransform rect = GetComponent<RectTransform>();
            CanvasScaler[] temp_scaler = GetComponentsInParent<CanvasScaler>();

            // With no CanvasScaler above, nothing changes; index 0 is the nearest one.
            if (temp_scaler.Length <= 0)
            {
                yield break;
            }
            Vector2 scalevec = rect.sizeDelta;

            // Example: a reference width of 1080 on a 720-pixel-wide screen gives 1080 / 720 +
            // 0.05 = 1.55.
            if (temp_scaler[0].referenceResolution.x > Screen.width)
            {
                if (rect.sizeDelta.x == 1)
                {
                    scalevec.x = temp_scaler[0].referenceResolution.x / Screen.width + 0.05f;
                }
            }
            // Screen.height cancels out on both sides, so this test and value match the x case;
            // with the same numbers y also becomes 1.55.
            if (temp_scaler[0].referenceResolution.x / Screen.width * Screen.height > Screen.height)
            {
                if (rect.sizeDelta.y == 1)
                {
                    scalevec.y = temp_scaler[0].referenceResolution.x / Screen.width * Screen.height / Screen.height + 0.05f;
                }
            }
            rect.sizeDelta = scalevec;

        }
    }

}
