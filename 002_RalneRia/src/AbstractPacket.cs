using System.IO;
using System.Text;

namespace RalneRia
{
    /// <summary>
    /// パケットの基底. 先頭4バイトがタイプ(Int32), その後にサブクラスのフィールドが続く.
    /// </summary>
    internal abstract class AbstractPacket
    {
        public enum Type
        {
            LOG,
            SYSTEM_LOG,
            COMMAND,
            SYSTEM_INFO,
            REGIST_COMMAND,
            PROFILE_INFO,
            PREFERENCES,
            PAUSE,
        }

        private BinaryWriter _writer = null;
        private BinaryReader _reader = null;

        public abstract Type type { get; }

        /// <summary>送受信するパケットのバイト列.</summary>
        public byte[] byteArrayBuffer { get; private set; }

        public int packetSize
        {
            get { return (null != byteArrayBuffer) ? byteArrayBuffer.Length : 0; }
        }

        protected abstract void OnWrite();

        protected abstract void OnRead();

        public void Write()
        {
            MemoryStream stream = new MemoryStream();
            _writer = new BinaryWriter(stream, Encoding.UTF8);
            // The type always leads the bytes; Read skips exactly this Int32 before OnRead.
            _WriteInt32((int)type);
            OnWrite();
            byteArrayBuffer = stream.ToArray();
            // Cleared so the write helpers only work during OnWrite; outside it they throw
            // NullReferenceException.
            _writer = null;
        }

        public void SetData(byte[] byteArray_)
        {
            byteArrayBuffer = byteArray_;
        }

        public void Read()
        {
            // Needs Write or SetData first; a null buffer makes MemoryStream throw.
            _reader = new BinaryReader(new MemoryStream(byteArrayBuffer), Encoding.UTF8);
            // The type is discarded, not checked against this class's type.
            _ReadInt32();
            OnRead();
            _reader = null;
        }

        protected void _WriteInt32(int value_) { _writer.Write(value_); }
        protected void _WriteUInt32(uint value_) { _writer.Write(value_); }
        protected void _WriteFloat(float value_) { _writer.Write(value_); }
        protected void _WriteBool(bool value_) { _writer.Write(value_); }
        /// <summary>
        /// null goes out as an empty string, so it reads back as "", never null.
        /// </summary>
        protected void _WriteString(string value_) { _writer.Write(value_ ?? string.Empty); }

        protected int _ReadInt32() { return _reader.ReadInt32(); }
        protected uint _ReadUInt32() { return _reader.ReadUInt32(); }
        protected float _ReadFloat() { return _reader.ReadSingle(); }
        protected bool _ReadBool() { return _reader.ReadBoolean(); }
        protected string _ReadString() { return _reader.ReadString(); }
    }
}
