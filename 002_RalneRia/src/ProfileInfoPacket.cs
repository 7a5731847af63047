/*
 * Sends a ProfileInfoData sample as a PROFILE_INFO packet, writing the frame rate and then the
 * heap size, and reading them back in that order. The data property can be replaced, and OnRead
 * writes into whatever object it holds at the time.
 */
using System;

namespace RalneRia
{
    /// <summary>
    /// プロファイル情報のパケット.
	/// </summary>
    internal class ProfileInfoPacket : AbstractPacket
    {
        private ProfileInfoData _data;
        public ProfileInfoData data { get { return _data; } set { _data = value; } }

        public ProfileInfoPacket()
        {

            data = new ProfileInfoData();
            data.framePerSecond = 0.0f;
            data.usedHeapSize = 0;
        }

        protected override void OnWrite()
        {

            _WriteFloat(data.framePerSecond);
            _WriteUInt32(data.usedHeapSize);
        }

        protected override void OnRead()
        {

            data.framePerSecond = _ReadFloat();
            data.usedHeapSize = _ReadUInt32();
        }

        public override Type type
        {
            get { return Type.PROFILE_INFO; }
        }
    }
}
