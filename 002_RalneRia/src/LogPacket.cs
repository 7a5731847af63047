/*
 * Carries one Unity log entry over the network. The constructor fills every field except
 * objectName with an empty or zero default. OnWrite and OnRead handle the same seven fields in the
 * same order, so a change to one must be mirrored in the other.
 */
using SPluginsNetwork;
using System;

namespace RalneRia
{
    internal class LogPacket : AbstractPacket
    {
        public LogData data;
        public LogPacket()
        {
            data = new LogData();
            data.logType = UnityEngine.LogType.Log;
            data.logContent = string.Empty;
            data.logStackTrace = string.Empty;
            data.frameCount = 0;
            data.timeS = 0;
			data.objectInstanceID = 0;
        }

        protected override void OnWrite()
        {
            // The log type travels as its integer enum value, and OnRead casts it back.
            _WriteInt32 ((int)this.data.logType);
            _WriteString(this.data.logContent);
            _WriteString(this.data.logStackTrace);
            _WriteInt32 (this.data.frameCount);
            _WriteFloat (this.data.timeS);
			_WriteInt32 (this.data.objectInstanceID);
			_WriteString (this.data.objectName);
        }

        protected override void OnRead()
        {
            this.data.logType = (UnityEngine.LogType)(_ReadInt32());
            this.data.logContent = _ReadString();
            this.data.logStackTrace = _ReadString();
            this.data.frameCount = _ReadInt32();
            this.data.timeS = _ReadFloat();
			this.data.objectInstanceID = _ReadInt32();
			this.data.objectName = _ReadString ();
        }
      
        public override Type type
        {
            // Type.LOG is the tag that PacketFactory maps to this class.
            get{ return Type.LOG; }
        }
    }
}
