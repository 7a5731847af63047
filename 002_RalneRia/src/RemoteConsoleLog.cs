/*
 * Routes the library's internal messages to one optional delegate, delegateLog, tagging each with
 * a Unity LogType. While no delegate is set, every call does nothing. The LogType overload picks
 * Log, Warning or Error, and Exception passes the exception's ToString text.
 */
using System;
using UnityEngine;

namespace RalneRia
{


    internal static class RemoteConsoleLog
    {
        public static Action<LogType, string> delegateLog = null;

        internal static void Log(LogType logType_, string log_)
        {
            switch (logType_)
            {
                case LogType.Log:
                    Log(log_);
                    break;
                case LogType.Warning:
                    Warning(log_);
                    break;
                case LogType.Error:
                    Error(log_);
                    break;
                // Any other type, such as Assert or Exception, is reported as Error, so the
                // delegate never receives those types through this overload.
                default:
                    Error(log_);
                    break;
            }
        }

        internal static void Log(string log_)
        {

            if (null != delegateLog)
            {
                delegateLog(LogType.Log, log_);
            }
        }

        internal static void Warning(string log_)
        {

            if (null != delegateLog)
            {
                delegateLog(LogType.Warning, log_);
            }
        }

        internal static void Error(string log_)
        {

            if (null != delegateLog)
            {
                delegateLog(LogType.Error, log_);
            }
        }
        internal static void Exception(Exception exception_)
        {

            if (null != delegateLog)
            {
                delegateLog(LogType.Exception, exception_.ToString());
            }
        }
    }
}
