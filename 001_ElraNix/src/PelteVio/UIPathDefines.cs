/*
 * Holds constant resource folder prefixes for screen prefabs, shared controls, sub-UI prefabs and
 * icons, plus two lookups keyed by EnumUIType. Each prefix ends with a slash, so a relative name
 * can be appended directly; for example, "Prefabs/" plus "Main" gives "Prefabs/Main".
 */
using System;
using UnityEngine;

namespace PelteVio {
    /// <summary>
    /// UI资源路径定义
    /// </summary>
    public static class UIPathDefines {
        #region ====UI路径定义=======
        /// <summary>
        /// 所有界面的Prefab保存路径，根据UI配置表定义好后按相对路径获得
        /// </summary>
        public const string UI_PREFAB = "Prefabs/";

        /// <summary>
        /// 界面公共控件的Prefab保存路径
        /// </summary>
        public const string UI_CONTROLS_PREFAB = "UIPrefab/Control/";

        /// <summary>
        /// 界面子UI的Prefab保存路径
        /// </summary>
        public const string UI_SUBUI_PREFAB = "UIPrefab/SubUI/";

        /// <summary>
        /// 界面图标路径
        /// </summary>
        public const string UI_IOCN_PATH = "UI/Icon/";
        #endregion

        /// <summary>
        /// 根据UI类型枚举获得UI路径
        /// </summary>
        public static string GetPrefabPathByType(EnumUIType _uiType) {
            return string.Empty;
        }

        public static Type GetUIScriptByType(EnumUIType _uiType) {
            return null;
        }

    }

}
