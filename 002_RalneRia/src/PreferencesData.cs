/*
 * Holds the preference values that PreferencesPacket carries: the profile refresh interval in
 * seconds as a float, and two unsigned counts of stack frames to skip, one general and one for the
 * Unity debug log callback. All three start at zero.
 */
namespace RalneRia
{
    /// <summary>
    /// Preferencesデータ.
	/// </summary>  
    public class PreferencesData
    {

        private float _profileRefreshIntervalTimeS = 0.0f;
        public float profileRefreshIntervalTimeS
        {
            get { return _profileRefreshIntervalTimeS; }
            set { _profileRefreshIntervalTimeS = value; }
        }

        private uint _skipStackFrameCount = 0;
        public uint skipStackFrameCount
        {
            get { return _skipStackFrameCount; }
            set { _skipStackFrameCount = value; }
        }

        private uint _skipStackFrameCountOnUnityDebugLogCallback = 0;
        public uint skipStackFrameCountOnUnityDebugLogCallback
        {
            get { return _skipStackFrameCountOnUnityDebugLogCallback; }
            set { _skipStackFrameCountOnUnityDebugLogCallback = value; }
        }


    }
}
