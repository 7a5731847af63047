namespace Galbevel.Data
{
    /// <summary>
    /// PlayerPrefs配置
    /// </summary>
    public class PrefsConfig
    {
        //公告版本号
        public const string CurrentNoticeVersion = "CurrentNoticeVersion";
        //应用版本号
        public const string CurrentAppVersion = "CurrentAppVersion";
        //欢迎界面版本号
        public const string ShowWelcomeUIVersion = "ShowWelcomeUIVersion";
    }
}
