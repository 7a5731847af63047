/*
 * Holds the enums that pick the network mode and console role for SConsoleNetwork, with a few
 * fixed limits.
 */
namespace RalneRia {
    public enum SConsoleNetworkType : int {
        REMOTE,
        LOCAL,
    }
    public enum SConsoleType : int {
        APPLICATION,
        EDITOR,
    }

    public class SVersionUtil {
        public const string DESC_LIMIT_FREEVERSION = "LimitOnFreeVersion";
        public const int SEND_COMMAND_MAX = 2;
        public const int QUICK_SEARCH_LIST_MAX = 3;
        public const float PROFILE_REFRESH_INTERVAL_TIME_S = 10.0f;

        /// <summary>
        /// Returns its argument unchanged, so every list count passes through as given.
        /// </summary>
        public static int ChangeSearchListMaxByVersionType (int listCount_)
        {
            return listCount_;
        }

    }
}
