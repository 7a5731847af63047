using UnityEngine;
using Vuforia;

namespace Vuforia
{
    /// <summary>
    /// This is a simple error handler for Vuforia initialization errors
    /// Errors can be e.g. wrong license key, corrupt data etc.
    /// Please see the Vuforia documentation on how to use the
    /// Vuforia Initialization Callbacks for proper management of errors!
    /// </summary>
    public class DefaultInitializationErrorHandler : MonoBehaviour
    {
        #region PRIVATE_MEMBER_VARIABLES

        // Error message will be stored in this variable:
        private string mErrorText = "";

        // Error occurred flag:
        private bool mErrorOccurred = false;

        // Window title:
        private const string WINDOW_TITLE = "Vuforia Initialization Error";

        #endregion // PRIVATE_MEMBER_VARIABLES

        #region MONOBEHAVIOUR_METHODS

        private void Awake()
        {
            // Register Vuforia initialization error (and other errors) callback
            VuforiaRuntime.Instance.RegisterVuforiaInitErrorCallback(OnVuforiaInitializationError);
        }

        void OnGUI()
        {
        }

        private void OnDestroy()
        {
            // Unregister Vuforia initialization error (and other errors) callback
            VuforiaRuntime.Instance.UnregisterVuforiaInitErrorCallback(OnVuforiaInitializationError);
        }

        #endregion // MONOBEHAVIOUR_METHODS

        #region PRIVATE_METHODS

        private void DrawWindowContent(int id)
        {
            // Draw a label for the error description already set via SetErrorCode
            // We leave some space at the top for the label and position it after that
            GUI.Label(new Rect(10, 25, Screen.width - 20, Screen.height - 95), mErrorText);

            // Define a close button in the bottom right corner that closes
            // the application when clicked!
            if (GUI.Button(new Rect(Screen.width / 2 - 75, Screen.height - 60, 150, 50), "Close"))
            {
                Application.Quit();
            }
        }

        /// <summary>
        /// Sets the error code/description
        /// </summary>
        /// <param name="errorCode"></param>
        private void SetErrorCode(VuforiaUnity.InitError errorCode)
        {
            Debug.LogError("### 检测失败 failed: " + mErrorText);

            switch (errorCode)
            {
                case VuforiaUnity.InitError.INIT_NO_CAMERA_ACCESS:
                    mErrorText = "App检测失败！Error Code : 010";
                    break;

                case VuforiaUnity.InitError.INIT_LICENSE_ERROR_NO_INTERNET_CONNECTION:
                    mErrorText = "App检测失败！Error Code : 006";
                    break;

                case VuforiaUnity.InitError.INIT_LICENSE_ERROR_INVALID_KEY:
                    mErrorText = "App检测失败！Error Code : 005";
                    break;

                case VuforiaUnity.InitError.INIT_LICENSE_ERROR_MISSING_KEY:
                    mErrorText = "App检测失败！Error Code : 002";
                    break;

                case VuforiaUnity.InitError.INIT_LICENSE_ERROR_NO_NETWORK_PERMANENT:
                    mErrorText = "App检测失败！Error Code : 003";
                    break;

                case VuforiaUnity.InitError.INIT_LICENSE_ERROR_INVALID_CERTIFICATE:
                    mErrorText = "App检测失败！Error Code : 008";
                    break;

                case VuforiaUnity.InitError.INIT_LICENSE_ERROR_INVALID_SIGNATURE:
                    mErrorText = "App检测失败！Error Code : 009";
                    break;

                case VuforiaUnity.InitError.INIT_LICENSE_ERROR_NO_NETWORK_TRANSIENT:
                    mErrorText = "";
                    break;

                case VuforiaUnity.InitError.INIT_DEVICE_NOT_SUPPORTED:
                    mErrorText = "App检测失败！Error Code : 016 ";
                    break;
            }
        }

        /// <summary>
        /// Sets the error occurred flag
        /// </summary>
        /// <param name="errorOccurred"></param>
        private void SetErrorOccurred(bool errorOccurred)
        {
            mErrorOccurred = errorOccurred;
        }

        /// <summary>
        /// Invoked when the initialization of the Vuforia SDK failed.
        /// 
        /// Vuforia Initialization Errors are defined in VuforiaUnity.InitError
        /// </summary>
        public void OnVuforiaInitializationError(VuforiaUnity.InitError initError)
        {
            if (initError != VuforiaUnity.InitError.INIT_SUCCESS)
            {
                SetErrorCode(initError);
                SetErrorOccurred(true);
            }
        }

        #endregion // PRIVATE_METHODS
    }
}
