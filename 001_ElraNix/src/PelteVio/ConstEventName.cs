namespace PelteVio
{
    /// <summary>
    /// These are event names used as string keys, so a sender and a listener match only when the
    /// strings are equal. Some values differ from their field names, for example ChangeWallParams
    /// sends "SetWallPara" and ChangeCopyPictureAlpha sends "ChangeCopyPicture".
    /// </summary>
    public class ConstEventName
    {
        /// <summary>
        /// This is static rather than const, so it can be reassigned at runtime and cannot serve as
        /// a constant switch label, unlike the const members.
        /// </summary>
        public static string ChangeStateToEditor = "ChangeStateToEditor";
        /// <summary>
        /// 关闭编辑界面
        /// </summary>
        public const string CloseEditorUIEvent = "CloseEditorUIEvent";
        /// <summary>
        /// 改变墙体参数
        /// </summary>
        public const string ChangeWallParams = "SetWallPara";
        /// <summary>
        /// 改变门体参数
        /// </summary>
        public const string ChangeDoorParams = "ChangeDoorParams";
        /// <summary>
        /// 改变窗体参数
        /// </summary>
        public const string ChangeWindowParams = "ChangeWindowParams";
        /// <summary>
        /// 改变柱子参数
        /// </summary>
        public const string ChangePillarParams = "ChangePillarParams";
        /// <summary>
        /// 改变房子参数
        /// </summary>
        public const string ChangeRoomParams = "ChangeRoomParams";
        /// <summary>
        /// 改变Copy坐标参数
        /// </summary>
        public const string ChangeRatioScaleParams = "ChangeRatioScaleParams";
        /// <summary>
        /// 改变操作模式
        /// </summary>
        public const string ChangeEditorMode = "ChangeEditorMode";
        /// <summary>
        /// 点击按钮事件
        /// </summary>
        public static string ClickButton = "ClickButton";
        /// <summary>
        /// 切换度量单位
        /// </summary>
        public static string ChangeLengthUnit = "ChangeLengthUnit";
        /// <summary>
        /// 调节背景图像透明度
        /// </summary>
        public static string ChangeCopyPictureAlpha = "ChangeCopyPicture";
        /// <summary>
        /// 是否可以进行装修
        /// </summary>
        public static string CanDecoration = "CanDecoration";
        /// <summary>
        /// 关闭弹出框界面
        /// </summary>
        public const string ClosePopUIForm = "ClosePopUIForm";
        /// <summary>
        /// 没有历史信息
        /// </summary>
        public static string NoPreviousHistory = "NoPreviousHistory";
        /// <summary>
        /// 没有历史下一步信息
        /// </summary>
        public static string NoNextHistory = "NoNextHistory";
        /// <summary>
        /// 初始化AR
        /// </summary>
        public static string InitAR = "InitARFunction";
    }
}
