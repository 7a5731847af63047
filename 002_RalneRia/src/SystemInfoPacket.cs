/*
 * Carries device and graphics details, or a bare request for them. A leading bool marks a request.
 * Only a non-request packet carries the eight data fields after that bool. OnWrite and OnRead
 * share this layout, so field order and types must stay in step.
 */
using SPluginsNetwork;
using System;
namespace RalneRia
{
	internal class SystemInfoPacket : AbstractPacket
	{
		private bool _isRequest;
		private SystemInfoData _systemInfoData;

		public SystemInfoPacket()
		{
			// Every data field except isDevelopmentBuild gets an explicit empty or zero default
			// here.
			this.data = new SystemInfoData ();
			this.data.operatingSystem = string.Empty;
			this.data.deviceModel = string.Empty;
			this.data.processorCount = 0;
			this.data.systemMemorySize = 0;
			this.data.graphicsDeviceName = string.Empty;
			this.data.graphicsMemorySize = 0;
			this.data.maxTextureSize = 0;
		}

		protected override void OnWrite ()
		{
			// The flag goes first because OnRead needs it to decide whether any data follows. A
			// request is just this one bool on the wire.
			this._WriteBool (this.isRequest);
			if (!this.isRequest) 
			{
				this._WriteString (this.data.operatingSystem);
				this._WriteString (this.data.deviceModel);
				this._WriteInt32 (this.data.processorCount);
				this._WriteInt32 (this.data.systemMemorySize);
				this._WriteString (this.data.graphicsDeviceName);
				this._WriteInt32 (this.data.graphicsMemorySize);
				this._WriteInt32 (this.data.maxTextureSize);
				this._WriteBool (this.data.isDevelopmentBuild);
			}
			
		}

		protected override void OnRead ()
		{
			this.isRequest = this._ReadBool ();
			// For a request, data is left unread and keeps its current values, such as the
			// constructor defaults.
			if (!this.isRequest) 
			{
				this.data.operatingSystem = this._ReadString ();
				this.data.deviceModel = this._ReadString ();
				this.data.processorCount = this._ReadInt32 ();
				this.data.systemMemorySize = this._ReadInt32 ();
				this.data.graphicsDeviceName = this._ReadString ();
				this.data.graphicsMemorySize = this._ReadInt32 ();
				this.data.maxTextureSize = this._ReadInt32 ();
				this.data.isDevelopmentBuild = this._ReadBool ();
			}
		}

        public bool isRequest
        {
            get { return this._isRequest; }
            set { this._isRequest = value; }
        }

        /// <summary>
        /// OnWrite and OnRead both work on the object held here in place.
        /// </summary>
        public SystemInfoData data
        {
            get { return this._systemInfoData; }
            set { this._systemInfoData = value; }
        }
      
        public override Type type
        {
            // SYSTEM_INFO is the tag PacketFactory maps to this class.
            get{ return Type.SYSTEM_INFO; }
        }
    }
}
