/*
 * Declares two data holders: LogData for one log entry and SystemInfoData for a description of the
 * device. LogData holds the entry's type, text, stack trace, time, frame and source object. Both
 * constructors set every string to empty and every number to zero, so no string property is null
 * on a new instance.
 */
using System;
using UnityEngine;

namespace RalneRia
{
    /// <summary>
    /// ログデータ.
    /// </summary>    
    public class LogData
    {
        public LogType logType { get; set; }
        public string logContent { get; set; }
        public string logStackTrace { get; set; }
        public float timeS { get; set; }
        public int frameCount { get; set; }
        public int objectInstanceID { get; set; }
        public string objectName { get; set; }


        public LogData()
        {
            // Log is the default type when a caller fills in only the content.
            logType = LogType.Log;
            logContent = String.Empty;
            logStackTrace = String.Empty;
            timeS = 0.0f;
            frameCount = 0;
            objectName = String.Empty;
            objectInstanceID = 0;
        }
    }

    /// <summary>
    /// 端末情報データ.
    /// </summary>
    public class SystemInfoData
    {
        public string operatingSystem { get; set; }
        public string deviceModel { get; set; }
        public int processorCount { get; set; }
        public int systemMemorySize { get; set; }
        public string graphicsDeviceName { get; set; }
        public int graphicsMemorySize { get; set; }
        public int maxTextureSize { get; set; }
        public bool isDevelopmentBuild { get; set; }

        public SystemInfoData()
        {

            operatingSystem = String.Empty;
            deviceModel = String.Empty;
            processorCount = 0;
            systemMemorySize = 0;
            graphicsDeviceName = String.Empty;
            graphicsMemorySize = 0;
            maxTextureSize = 0;
            isDevelopmentBuild = false;
        }
    }

}
