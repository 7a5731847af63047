/*
 * Polls the Escape key every frame and calls the DownBack delegate when it is pressed; the
 * component is added to the shared Sys host the first time instance is read.
 */
using UnityEngine;

namespace FrameWork.Sys
{
    /// <summary>
    /// 输入管理器
    /// </summary>
    public class SysInput : MonoBehaviour
    {
        public static SysInput s_instance;

        public static SysInput instance
        {
            get
            {
                if (s_instance)
                    return s_instance;
                else
                    return s_instance = Sys.instance.gameObject.AddComponent<SysInput>();
            }
        }

        public delegate void DiveInoutHandler();

        #region 输入事件

        /// <summary>
        /// 监听返回键
        /// </summary>
        public DiveInoutHandler DownBack;

        #endregion

        void Update()
        {
            UpdateCheckInput();
        }

        void UpdateCheckInput()
        {

            // 检测返回键
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                // The delegate is called only when at least one handler is subscribed; with none,
                // the key press is ignored.
                if (ReferenceEquals(DownBack, null) == false)
                    DownBack();
            }
        }
    }
}
