/*
 * Plain holder for a console's pause state, serialised by PausePacket. isPause starts true, so a
 * new instance reports paused, while canStep and errorPause start false.
 */
namespace RalneRia
{
    /// <summary>
    /// コンソールのポーズ情報.
	/// </summary>  
    public class PauseData
    {

        private bool _isPause = true;
        public bool isPause
        {
            get { return _isPause; }
            set { _isPause = value; }
        }

        private bool _canStep = false;
        public bool canStep
        {
            get { return _canStep; }
            set { _canStep = value; }
        }

        private bool _errorPause = false;
        public bool errorPause
        {
            get { return _errorPause; }
            set { _errorPause = value; }
        }

    }
}
