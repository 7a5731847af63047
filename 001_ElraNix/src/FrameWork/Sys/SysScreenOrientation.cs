/*
 * Wraps setting the screen orientation in a component that is added to the shared Sys host the
 * first time instance is read. Callers anywhere can then switch orientation through this one
 * static accessor.
 */
using UnityEngine;

namespace FrameWork.Sys
{
    public class SysScreenOrientation : MonoBehaviour
    {
        /// <summary>
        /// 实例
        /// </summary>
        public static SysScreenOrientation s_instance;

        /// <summary>
        /// 获得实例
        /// </summary>
        public static SysScreenOrientation instance
        {
            get
            {
                if (s_instance)
                    return s_instance;
                else
                    return s_instance = Sys.instance.gameObject.AddComponent<SysScreenOrientation>();
            }
        }

        /// <summary>
        /// 改变屏幕方向
        /// </summary>
        /// <param name="orientation"></param>
        public void SetScreenOrientation(ScreenOrientation orientation)
        {
            Screen.orientation = orientation;
        }
    }
}
