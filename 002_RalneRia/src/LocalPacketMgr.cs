/*
 * Holds two in-memory lists of raw packet byte arrays, one for the application side and one for
 * the editor side, reached through a shared instance that is created lazily. The Add methods
 * append arrays and the Clear methods empty the lists. The list properties return the live lists
 * themselves, not copies, so changes made through them affect the stored packets.
 */
using System.Collections.Generic;

namespace RalneRia
{
    /// <summary>
    /// ローカル送受信　パケットマネージャー
    /// </summary>
    internal class LocalPacketMgr
    {
        private static LocalPacketMgr _instance = null;

        private List<byte[]> _applicationByteArrayList = new List<byte[]>();
        private List<byte[]> _editorByteArrayList = new List<byte[]>();

        public int testNumber = 0;

        public LocalPacketMgr()
        {


        }

        /// <summary>
        /// パケットの配列を追加 ※Write時に使用
        /// </summary>
        /// <param name="packetByteArray_">パケットByte配列.</param>
        public void AddApplicationPacket(byte[] packetByteArray_)
        {

            // Locks on the list object itself, the same object that the applicationByteArrayList
            // property returns. Callers can lock on that property's value to coordinate with these
            // adds and clears.
            lock (_applicationByteArrayList)
            {
                _applicationByteArrayList.Add(packetByteArray_);
            }
        }

        /// <summary>
        /// 受信パケット配列のクリア
        /// </summary>
        public void ClearApplicationPacket()
        {

            lock (_applicationByteArrayList)
            {
                _applicationByteArrayList.Clear();
            }
        }
        /// <summary>
        /// パケットの配列を追加
        /// </summary>
        public void AddEditorPacket(byte[] packetByteArray_)
        {
            _editorByteArrayList.Add(packetByteArray_);
        }

        /// <summary>
        /// 受信パケット配列のクリア
        /// </summary>
        public void ClearEditorPacket()
        {
            _editorByteArrayList.Clear();
        }

        /// <summary>
        /// 受信パケット配列の取得
        /// </summary>
        /// <returns>受信パケット.</returns>
        public List<byte[]> applicationByteArrayList { get { return _applicationByteArrayList; } }

        /// <summary>
        /// 受信パケット配列の取得
        /// </summary>
        /// <returns>受信パケット.</returns>
        public List<byte[]> editorByteArrayList { get { return _editorByteArrayList; } }


        public static LocalPacketMgr Instance
        {
            get
            {
                // Creates the instance on first access and returns that same object on every later
                // access.
                return (null != _instance) ? _instance : _instance = new LocalPacketMgr();
            }
        }
    }
}
