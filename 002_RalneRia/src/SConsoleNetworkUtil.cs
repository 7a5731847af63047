using System;

namespace RalneRia
{
    /// <summary>
    /// コンソールネットワークユーティリティ
    /// </summary>
    public static class SConsoleNetworkUtil
    {
        /// <summary>
        /// ネットワーク通信のデフォルトのソケットポート番号.
        /// </summary>
        public const int DEFAULT_PORT = 27889;

        /// <summary>
        /// ネットワーク通信のデフォルトの最大同時接続数.
        /// </summary>
        public const int DEFAULT_MAX_CONNECTION = 10;

        /// <summary>
        /// 端末のローカルIPアドレス取得.
        ///　NOTE:Use Ralneria.Network.Util.GetLocalIPAdress() instead ( this method will be removed in the future )
        /// </summary>
        /// <returns>端末のIPアドレス.</returns>
        [System.Obsolete("Use Ralneria.Network.Util.GetLocalIPAdress()")]
        public static System.String GetLocalIPAdress()
        {
            // Only forwards to RalneRia.Network.Util. The Obsolete attribute gives callers a
            // compile warning that points there.
            return RalneRia.Network.Util.GetLocalIPAdress();
        }
    }
}
