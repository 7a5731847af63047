/*
 * Static state shared across scenes: the logged-in user's data, the house and view mode the next
 * scene should load with, the view mode in use, and two flags.
 */
using UnityEngine;
using System;

namespace ElraNix.DataNotConfuser
{
    public static class UserConfig
    {
        //登录后用户数据
        public static ElraNix.Data.LoginData userData;
        public static ElraNix.Data.Resgistered resgistered;

        /// <summary>
        /// 进入场景将要加载的楼盘与加载视角模式
        /// 1，当从首页-楼盘详情页-场景 加载时，进入模型模式
        /// 2，当从搜素页-楼盘详情页-场景 加载时，进入模型模式
        /// 3，首页：用户行走于漫游（首页）场景
        /// 4，搜素页：用户行走于漫游（首页）场景
        /// </summary>
		public static ElraNix.Data.HouseDetailsData2 selectHouseDetailsData;
        public static Vector3 firstPersonPostion;
        static ViewMode s_loadViewMode = ViewMode.No;
        /// <summary>
        /// Setting any mode other than No also sets curViewMode; setting No clears only the pending
        /// load mode and leaves curViewMode as it was.
        /// </summary>
        public static ViewMode loadViewMode
        {
            get
            {
                return s_loadViewMode;
            }
            set
            {
                if (value != ViewMode.No)
                {
                    curViewMode = s_loadViewMode = value;
                }
                else
                {
                    s_loadViewMode = value;
                }
            }
        }

        //用于确认当前视角模式，只在场景运行时确认视角
        public static ViewMode curViewMode = ViewMode.No;
        public static bool downFileOnlyWifi = false;
        // 判断是否为情景设计从场景跳转至情景
        public static Boolean s_bIsCodeToScene = false;

    }

}
