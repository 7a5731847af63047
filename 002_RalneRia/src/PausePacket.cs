/*
 * Sends PauseData as a PAUSE packet by writing its three flags as booleans and reading them back
 * into the same instance. OnRead must read isPause, canStep and errorPause in the same order that
 * OnWrite writes them.
 */
using System;

namespace RalneRia
{

    /// <summary>
    /// ポーズパケット.
	/// </summary>
    internal class PausePacket : AbstractPacket
    {

        public PauseData data;

        public PausePacket()
        {

            data = new PauseData();
        }

        protected override void OnWrite()
        {

            _WriteBool(data.isPause);
            _WriteBool(data.canStep);
            _WriteBool(data.errorPause);
        }

        protected override void OnRead()
        {

            data.isPause = _ReadBool();
            data.canStep = _ReadBool();
            data.errorPause = _ReadBool();
        }

        public override Type type
        {
            get { return Type.PAUSE; }
        }
    }
}
