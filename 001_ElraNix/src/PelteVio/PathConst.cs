/*
 * Holds shared string constants: Resources folder prefixes, names of UI prefabs and scene objects
 * that GalbevelUIManager and other scripts look up, sharing text and links, and rich-text colour
 * tags. The UI names double as prefab file names and as UIDict keys, so changing one means
 * renaming the matching prefab or scene object.
 */
using UnityEngine;

namespace PelteVio
{
    public class PathConst
    {
        /// <summary>
        /// Built from Application.dataPath as a jar:file URL, which on Android points into the
        /// APK's assets folder. It is evaluated once, when the class is first used.
        /// </summary>
        public static readonly string ScenePathURL = "jar:file://" + UnityEngine.Application.dataPath + "!/assets/";

        //分享的图片URL
        public const string ShareIcon = "http://shopapptools.example/icon/logo146.png";
        //如果没有安装该apk，打开该分享则使用该URL
        public const string ShareInstallAppUrl = "http://m.shopapp.example/site/mobile/?from=singlemessage&isappinstalled=0";
        public const string ShareContent = "首款植入AR技术的互联网生活应用工具，瞄一瞄、按一按、比一比";

        public const string ShareTitle = "快看看我新布置的家！——好家试装";

        /// <summary>
        /// Prefix prepended to a name for Resources.Load; LoadTexture uses it as texture/ plus the
        /// texture name.
        /// </summary>
        public const string Path_Texture = "texture/";
        //UI预制件所在路径
        public const string Path_Prefabs = "Prefabs/";
        //最后确定的canvas--一个场景一个canvas
        //系统菜单的ui
        public const string normalUICanvas = "normalUICanvas";

        //系统提示的ui
        public const string tipsUICanvas = "tipsUICanvas";

        #region ui_view_ui_name

        //升级提示的ui
        public const string update_dialog_UI = "update_dialog_UI";

        //欢迎的ui
        public const string Welcome_UI = "Welcome_UI";

        //首次登陆的用户引导
        public const string UserGuideUI = "UserGuideUI";

        //主菜单的ui
        public const string MainUI = "Main_menu_UI";

        //简单的消息
        public const string SimpleMessage = "Message";

        //滚动的list
        public const string MainMenuScrollerView = "MainMenuScrollerView";

        //菜单内分享应用的UI
        public const string ShareAppUI = "ShareAppUI";

        //菜单内分享照片或者截图的UI
        public const string ShareImageUI = "ShareImageUI2";
        #endregion

        #region camera_view_structure_name

        //UICamera名字
        public const string ui_root = "ui_root";
        //ui相机----ui_root的子相机
        public const string ui_camera = "Camera";
        //ui里的键值对---表示
        public const string contentUI = "contentUI";
        //ui里的键值对---表示，用于滑动ui
        public const string itemDetails = "itemDetails";

        public const string scanUI = "scanUI";
        //商品详情UI
        public const string showTips = "showTips";
        //当前场景的ar相机
        public const string arCamera = "AR";
        //滑出按钮背景
        public const string backImage = "backImage";
        //示例场景loadUI
        public const string loadUI = "loadUI";
        //示例场景loadUI的slider
        public const string loadSlider = "LoadSlider";
        //AR识别找的图
        public const string ImageTarget = "ImageTarget";
        //ar识别过程中遮罩
        public const string ARUserGuideMask = "UserGuideMask";

        //AR数字键盘界面
        public const string NumberKeyPad = "NumberKeyPad";
        //AR数字键盘警告
        public const string WrongNotices = "WrongCodeNotices";
        //长度测量场景中输入长宽的输入框
        public const string InputBoxsizeUI = "InputBoxSizeUI";
        public const string Horizontal_UI = "Horizontal_Mesaure_UI";
        #endregion

        //颜色
        public const string COLOR_RED = "<color=#ff0000>";
        /// <summary>
        /// Closes a tag opened by COLOR_RED, COLOR_GRAY or COLOR_BLACK. A string built as open tag
        /// + text + COLOR_END shows that text in colour in Unity rich text.
        /// </summary>
        public const string COLOR_END = "</color>";

        public const string COLOR_GRAY = "<color=#999999FF>";
        public const string COLOR_BLACK = "<color=#333333FF>";
        //示例场景接收的检查是否加载完毕的标志
        public const string loadend = "loadend";



    }
}
