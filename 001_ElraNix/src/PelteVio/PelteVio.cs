using System;
using System.Collections.Generic;

namespace PelteVio
{
    /// <summary>
    /// 事件中心：按事件名注册、注销、发送事件
    /// </summary>
    public class PelteVio
    {
        private static Dictionary<string, Action<object>> s_events = new Dictionary<string, Action<object>>();

        public static void RegisterEvent(string eventName, Action<object> handler)
        {
            Action<object> old;
            s_events.TryGetValue(eventName, out old);
            // Delegates combine: a missing entry leaves old null, and null + handler is handler
            // alone.
            s_events[eventName] = old + handler;
        }

        public static void UnregisterEvent(string eventName)
        {
            // Removes every handler under the name; this class cannot take off a single handler.
            s_events.Remove(eventName);
        }

        public static void SendEvent(string eventName, object data = null)
        {
            Action<object> handler;
            // An unknown name does nothing.
            if (s_events.TryGetValue(eventName, out handler) && handler != null)
            {
                handler(data);
            }
        }

        public static void RemoveAllEvent()
        {
            s_events.Clear();
        }
    }
}
