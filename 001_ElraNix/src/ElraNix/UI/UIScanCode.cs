/*
 * Handles a scanned QR code. QRScanFinished hides the scan line, sets the 3D view mode and starts
 * LoadVR's house download, using the id that GetScanCodeId takes from the text.
 */
using ElraNix.Data;
using ElraNix.DataNotConfuser;
using UnityEngine;

namespace ElraNix.UI
{
    public partial class UIScanCode : UIInterface
    {
        public static UIScanCode instance;
        public GameObject m_pReset;
        public GameObject scanLineObj;

        [SerializeField]
        GameObject m_pDiviceCamera;

        #region UIData
        public override void SetUIData(UIData _data)
        {
        }
        #endregion


        //扫码域名示例
        public static string s_scanCode = "http://house.example/saoma.html?id=2957#house";

        // Update is called once per frame
        void Update()
        {
        }

        #region ButtonEvent

        /// <summary>
        /// 返回
        /// </summary>
        public void Click_Back()
        {
            // Scanning is stopped before the screen returns to the main view.
            StopCode();
            UIMainSwitch.instance.GotoMain(this);
        }

        #endregion


        void QRScanFinished(string dataText)
        {
            if (scanLineObj != null)
            {
                scanLineObj.SetActive(false);
            }

            UserConfig.loadViewMode = ViewMode.D3;
            StartCoroutine(LoadVR.DownAndLoadHouseDataThread(GetScanCodeId(dataText)));
        }

        private string GetScanCodeId(string code)
        {
            if (ReferenceEquals(code, null))
            {
                return null;
            }

            //例如：.../saoma.html?id=2950#house
            string idStr = code.Replace("id=", "#");
            string[] res = idStr.Split(new char[] { '#' });
            if (res.Length != 3)
            {
                Debug.LogError("二维码返回域名格式错误：" + code);
                return null;
            }
            else
            {
                return res[1];
            }
        }
    }

}
