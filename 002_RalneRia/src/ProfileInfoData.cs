/*
 * Holds one profile sample for ProfileInfoPacket: frames per second as a float and used heap size
 * as an unsigned 32-bit value, both starting at zero.
 */
namespace RalneRia
{
    /// <summary>
    /// プロファイル情報データ.
	/// </summary>  
    public class ProfileInfoData
    {

        private float _framePerSecond = 0.0f;
        public float framePerSecond
        {
            get { return _framePerSecond; }
            set { _framePerSecond = value; }
        }

        private uint _usedHeapSize = 0;
        public uint usedHeapSize
        {
            get { return _usedHeapSize; }
            set { _usedHeapSize = value; }
        }


    }
}
