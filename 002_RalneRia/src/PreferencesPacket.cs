/*
 * Carries PreferencesData as a PREFERENCES packet laid out as one float followed by two unsigned
 * 32-bit values. OnWrite and OnRead handle the fields in the same order, so a new preference must
 * be added to both at the same position.
 */
using System;

namespace RalneRia
{
    /// <summary>
    /// Preferencesパケット.
	/// </summary>
    internal class PreferencesPacket : AbstractPacket
    {

        public PreferencesData data;

        public PreferencesPacket()
        {

            data = new PreferencesData();
        }

        protected override void OnWrite()
        {

            _WriteFloat(data.profileRefreshIntervalTimeS);
            _WriteUInt32(data.skipStackFrameCount);
            _WriteUInt32(data.skipStackFrameCountOnUnityDebugLogCallback);
        }

        protected override void OnRead()
        {

            data.profileRefreshIntervalTimeS = _ReadFloat();
            data.skipStackFrameCount = _ReadUInt32();
            data.skipStackFrameCountOnUnityDebugLogCallback = _ReadUInt32();
        }

        public override Type type
        {
            get { return Type.PREFERENCES; }
        }
    }
}
