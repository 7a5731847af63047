/*
 * Carries a log type and a message text. They are written as an int followed by a string, and read
 * back in that same order.
 */
using SPluginsNetwork;
using System;
namespace RalneRia
{
	internal class SystemLogPacket : AbstractPacket
	{
		private string _log;

		private UnityEngine.LogType _logType;

		public SystemLogPacket()
		{
			// Only log gets an explicit default. logType keeps the enum's zero value.
			this.log = string.Empty;
		}

		protected override void OnWrite ()
		{
			this._WriteInt32 ((int)this.logType);
			this._WriteString (this.log);
		}

		protected override void OnRead ()
		{
			// The int is cast back to the enum without a range check.
			this.logType = (UnityEngine.LogType)_ReadInt32 ();
			this.log = _ReadString ();
		}
        public String log
        {
            get { return this._log; }
            set { this._log = value; }
        }

        public UnityEngine.LogType logType
        {
            get { return this._logType; }
            set { this._logType = value; }
        }
      
        public override Type type
        {
            get{ return Type.SYSTEM_LOG; }
        }
    }
}
