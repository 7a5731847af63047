using UnityEngine;

namespace ElraNix.UI
{
    /// <summary>
    /// 扫码部分：相机扫描由原生层完成，扫描到的文字通过 QRScanFinished 送回。
    /// </summary>
    public partial class UIScanCode
    {
        void Awake()
        {
            // The static reference points at the last instance to wake.
            instance = this;
        }

        void OnEnable()
        {
            // Each enable restarts scanning, so a panel left stopped by StopCode scans again when
            // reopened.
            Reset();
        }

        /// <summary>
        /// 停止扫码：关闭扫描线与相机
        /// </summary>
        public void StopCode()
        {
            scanLineObj.SetActive(false);
            m_pDiviceCamera.SetActive(false);
        }

        /// <summary>
        /// 重新开始扫码：打开扫描线与相机
        /// </summary>
        public void Reset()
        {
            scanLineObj.SetActive(true);
            m_pDiviceCamera.SetActive(true);
        }
    }
}
