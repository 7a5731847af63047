/*
 * Carries one command string as a packet of type COMMAND. OnWrite serialises the string, OnRead
 * restores it, and the constructor starts it as empty rather than null.
 */
using System;

namespace RalneRia
{
    /// <summary>
    /// コマンドを送るパケット.
    /// </summary>
    internal class CommandPacket : AbstractPacket
    {
        public string command { get; set; }

        public CommandPacket()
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
            get { return Type.COMMAND; }
        }
    }
}
