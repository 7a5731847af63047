/*
 * A re-login prompt kept as a lazily created single instance. OK calls
 * SysSceneManager.GotoReLogin, and Cancel destroys the dialog.
 */
using UnityEngine;
using FrameWork.UI;
using UnityEngine.UI;
using ElraNix.Data;

namespace ElraNix.UI
{
    /// <summary>
    /// 登录弹窗
    /// </summary>
    public class UIReLoginDialog : VCanvasDialog
    {
        static UIReLoginDialog s_instance;

        public static UIReLoginDialog instance
        {
            get
            {
                // This uses Unity's object truth test, which is false for a destroyed object. So
                // after ClickCancel, the next access builds a new dialog, even though s_instance
                // is not cleared there.
                if (s_instance)
                    return s_instance;

                // Built from the UI/ReLogin_Canvas resource path on first use.
                return s_instance = Create<UIReLoginDialog>("UI/ReLogin_Canvas");
            }
        }

        public override void Show()
        {
            base.Show();
        }

        public override void Destroy()
        {
            Destroy(gameObject);
            // Clearing the field makes the next instance access create a fresh dialog.
            s_instance = null;
        }

        /// <summary>
        /// 点击确认按钮
        /// </summary>
        public void ClickOK()
        {
            SysSceneManager.GotoReLogin();
        }

        /// <summary>
        /// 点击取消按钮
        /// </summary>
        public void ClickCancel()
        {
            Destroy(gameObject);
        }

    }
}
