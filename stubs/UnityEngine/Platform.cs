// Stand-in for the Unity engine (Android Java calls, device information): plain, calls are logged and recorded; not Unity's code.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public delegate void AndroidJavaRunnable();

    /// <summary>A Java object of the phone. Each call prints "[Android] Name.Method(args)" and is kept in Calls.</summary>
    public class AndroidJavaObject : IDisposable
    {
        public static readonly List<string> Calls = new List<string>();
        internal readonly string m_name;
        readonly string m_msg;
        internal AndroidJavaObject(string name, string msg = null) { m_name = name; m_msg = msg; }

        /// <summary>The web page's messages the shell holds until PopMsg takes them (the player's `send OBJECT receivemessage TEXT` queues TEXT).</summary>
        public static readonly Queue<string> WebMessages = new Queue<string>();

        static string Format(object a)
        {
            switch (a)
            {
                case null: return "null";
                case string s: return "\"" + s + "\"";
                case AndroidJavaObject o: return o.m_name;
                case AndroidJavaRunnable _: return "Runnable";
                default: return Convert.ToString(a, System.Globalization.CultureInfo.InvariantCulture);
            }
        }

        // Fields and getters give an object; other methods have nothing to give (an empty message queue, say).
        T Record<T>(string member, object[] args)
        {
            var line = m_name + "." + member + (args == null ? "" : "(" + string.Join(", ", args.Select(Format)) + ")");
            lock (Calls) Calls.Add(line);
            lock (Console.Out) Console.WriteLine("[Android] " + line);
            if (member == "PopMsg") lock (WebMessages) return WebMessages.Count == 0 ? default : (T)(object)new AndroidJavaObject(m_name + ".PopMsg()", WebMessages.Dequeue());
            if (member == "msg" && m_msg != null) return (T)(object)m_msg;
            if (member == "runOnUiThread") foreach (var r in args.OfType<AndroidJavaRunnable>()) r();
            if (typeof(T) == typeof(AndroidJavaObject) && (args == null || member.StartsWith("get")))
                return (T)(object)new AndroidJavaObject(m_name + "." + member + (args == null ? "" : "()"));
            return default;
        }

        public T Get<T>(string fieldName) { return Record<T>(fieldName, null); }
        public void Call(string methodName, params object[] args) { Record<object>(methodName, args); }
        public T Call<T>(string methodName, params object[] args) { return Record<T>(methodName, args); }
        public T GetStatic<T>(string fieldName) { return Record<T>(fieldName, null); }
        public void CallStatic(string methodName, params object[] args) { Record<object>(methodName, args); }
        public T CallStatic<T>(string methodName, params object[] args) { return Record<T>(methodName, args); }
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    /// <summary>The phone's facts; the unique id is made once per data folder.</summary>
    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            get
            {
                var file = Path.Combine(Application.DataRoot, "device-id.txt");
                if (File.Exists(file)) return File.ReadAllText(file).Trim();
                var id = Guid.NewGuid().ToString("N");
                Directory.CreateDirectory(Application.DataRoot);
                File.WriteAllText(file, id);
                return id;
            }
        }
        public static string operatingSystem { get { return "Android OS 8.1.0 / API-27"; } }
        public static string deviceModel { get { return "ElraNix StandIn Phone"; } }
        public static int systemMemorySize { get { return 4096; } }
        public static int processorCount { get { return 8; } }
        public static string graphicsDeviceName { get { return "StandIn GPU"; } }
        public static int graphicsMemorySize { get { return 1024; } }
        public static int maxTextureSize { get { return 8192; } }
    }
}
