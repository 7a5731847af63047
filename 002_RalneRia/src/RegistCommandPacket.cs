/*
 * Carries one command string tagged REGIST_COMMAND instead of COMMAND. OnWrite writes the string,
 * OnRead reads it back, and it starts as empty rather than null.
 */
using System;

namespace RalneRia
{

    /// <summary>
    /// コマンドを送るパケット.
	/// </summary>
    internal class RegistCommandPacket : AbstractPacket
    {

        public string command { get; set; }

        public RegistCommandPacket()
        {
            command = string.Empty;
        }

        protected override void OnWrite()
        {
            _WriteString(command);
        }

        protected override void OnRead()
        {
            command = _ReadString();
        }

        public override Type type
        {
            get { return Type.REGIST_COMMAND; }
        }
    }
}
