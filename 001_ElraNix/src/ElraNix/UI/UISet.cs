/*
 * Settings screen for the Wi-Fi-only download flag and for clearing two kinds of stored data.
 * Click_ClearButton stores which clear was chosen and opens a confirm panel. Click_ClearCache_Sure
 * acts on that stored index, closes the panel and calls Init again. Init also runs on every enable
 * to refresh the two flag buttons and the sizes shown.
 */
using System.IO;
using ElraNix.Data;
using ElraNix.DataNotConfuser;
using UnityEngine;
using UnityEngine.UI;

namespace ElraNix.UI
{
    public class UISet : UIInterface
    {
        [SerializeField] GameObject m_pOnlyWifiOpenButton;
        [SerializeField] GameObject m_pOnlyWifiCloseButton;
        [SerializeField] GameObject m_pClearCaChe;
        [SerializeField] Text m_pCaCheSize;
        [SerializeField] Text m_pDownFileText;
        [SerializeField] Text m_pClearCaCheText;

        /// 2：清除缓存，3：清空下载
        int m_nClickButtonIndex;

        private void Awake()
        {
            FrameWork.Sys.SysInput.instance.DownBack += Click_Back;
        }

        void OnEnable()
        {
            Init();
        }

        #region ButtonEvent

        /// <summary>
        /// 返回
        /// </summary>
        public void Click_Back()
        {
            UIMainSwitch.instance.GotoMain(this);
        }

        /// <summary>
        /// 只能Wifi下载
        /// </summary>
        public void Click_OnlyWifiDown()
        {
            // The flag is flipped, shown by activating exactly one of the two buttons, and then
            // saved through SSystemSet.
            UserConfig.downFileOnlyWifi = !UserConfig.downFileOnlyWifi;
            m_pOnlyWifiOpenButton.SetActive(UserConfig.downFileOnlyWifi);
            m_pOnlyWifiCloseButton.SetActive(!UserConfig.downFileOnlyWifi);
            SSystemSet.SaveDownFileOnlyWifiState();
        }

        /// <summary>
        /// 清除缓存
        /// 2：清除缓存，3：清空下载
        /// </summary>
        public void Click_ClearButton(int index)
        {
            m_nClickButtonIndex = index;
            m_pClearCaChe.SetActive(true);

            if (m_nClickButtonIndex == 2)
            {
                // Here the size is divided as a float, so 5,500,000 bytes shows as about 5.245 MB,
                // while Init truncates to whole MB.
                long caChe = Caching.spaceOccupied;

                m_pClearCaCheText.text = "已有" + (caChe / 1024f / 1024f).ToString() + "MB缓存,确定清除缓存吗？";
            }
            else if (m_nClickButtonIndex == 3)
            {
                m_pClearCaCheText.text = "清空下载后，所有文件都需要重新下载";
            }
        }

        public void Click_ClearCache_Sure()
        {
            if (m_nClickButtonIndex == 2)
            {
                Caching.ClearCache();
            }
            else if (m_nClickButtonIndex == 3)
            {
                // Clearing downloads empties both download roots and then deletes all download
                // records through DBManager.
                PathManager.ClearDir(PathManager.GetRootHousePictureDir());
                PathManager.ClearDir(PathManager.GetRootAssetDir());
                DBManager.instance.DeleteAllDownFileData();
            }
            m_pClearCaChe.SetActive(false);
            Init();
        }

        public void Click_ClearCache_Cancel()
        {
            m_pClearCaChe.SetActive(false);
        }

        /// <summary>
        /// 关于我们
        /// </summary>
        public void Click_AboutMe()
        {
            UIMainSwitch.instance.GotoAboutMe(this);
        }

        #endregion
        #region UIData

        public override void SetUIData(UIData _data)
        {
        }

        private void Init()
        {
            // Resetting to -1 means Click_ClearCache_Sure does nothing until a clear button sets
            // the index again.
            m_nClickButtonIndex = -1;
            m_pOnlyWifiOpenButton.SetActive(UserConfig.downFileOnlyWifi);
            m_pOnlyWifiCloseButton.SetActive(!UserConfig.downFileOnlyWifi);
            ///ClearCache  M -> byte
            m_pCaCheSize.text = (Caching.spaceOccupied / 1048576).ToString() + "MB";

            // Both sizes are byte counts divided by 1048576 (1024 × 1024) as longs, so the result
            // truncates: 1,572,864 bytes shows as 1MB.
            m_pDownFileText.text = ((GetFilesSize(PathManager.GetRootHousePictureDir()) + GetFilesSize(PathManager.GetRootAssetDir())) / 1048576).ToString() + "MB";
        }
        #endregion

        private static long GetFilesSize(string path)
        {
            // A missing directory counts as 0 bytes; otherwise file lengths are summed, and
            // subdirectories are added through recursion.
            if (!Directory.Exists(path))
            {
                return 0;
            }

            long fileLength = 0;
            var d = new DirectoryInfo(path);
            foreach (var item in d.GetFileSystemInfos())
            {
                if (item is FileInfo)
                {
                    fileLength += ((FileInfo)item).Length;
                }
                else
                {
                    fileLength += GetFilesSize(item.FullName);
                }
            }

            return fileLength;
        }
    }

}
